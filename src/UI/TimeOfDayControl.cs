/*
 * Draws a day-night dial under a sundial frame, with the dial turned to the global time. Update
 * converts the rotation angle of Globals.Time from degrees to radians. Draw opens and closes its
 * own sprite batch, so it must be called outside any other Begin and End pair.
 */
using ElysiumSkies.Common.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.UI
{
    public class TimeOfDayControl
    {
        private Texture2D _background => Database.Textures[TextureNames.Sundial];
        private Texture2D _timeOfDay => Database.Textures[TextureNames.DayNightDial];
        private int _yPos;
        private Vector2 _position;
        private double _rotation;

        public bool IsVisible { get; set; }

        private Color _color = Color.White;

        public TimeOfDayControl(Vector2 position)
        {
            _position = position;

            IsVisible = true;
        }

        public void Update(GameTime gameTime)
        {
            var time = Globals.Time;
            // Scales time.Value over 0..720 onto 0..32; for example, 360 gives 16.
            _yPos = (int)MathHelper.Lerp(0, 32, (float)(time.Value / 720d));
            // Converts degrees to radians: an angle of 90 gives about 1.571.
            _rotation = System.Math.PI / 180 * time.RotationAngle;

        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsVisible) return;

            spriteBatch.Begin(blendState: BlendState.NonPremultiplied);
            // The dial turns about its point (64, 64), which is placed 80 pixels right and 80
            // pixels down from the control's position. The sundial frame is drawn afterwards, on
            // top of it.
            spriteBatch.Draw(_timeOfDay, _position + new Vector2(80,80), null, Color.White, (float)_rotation, new Vector2(64, 64), Vector2.One, SpriteEffects.None, 0f);
            spriteBatch.Draw(_background, _position, Color.White);
            spriteBatch.End();
        }
    }
}
