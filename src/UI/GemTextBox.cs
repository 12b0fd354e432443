/*
 * Passive text panel. It draws a parchment piece from the UI2 atlas stretched over its bounds and,
 * when Text is not empty, writes Text in black in the Luminari font. Update is empty, so the
 * control reacts to no input.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.UI
{
    public class GemTextBox : UserInterfaceControl
    {
        private UserInterfaceTextureAtlas _atlas => Database.UserInterfaceTextureAtlases[TextureNames.UI2];
        private SpriteFont _font => Database.Fonts[FontNames.Luminari];

        public string Text { get; set; }

        /// <summary>
        /// No position or size is set here, so callers must set them before the first Draw.
        /// </summary>
        public GemTextBox()
        {
            IsVisible = true;
            IsEnabled = true;
            Text = string.Empty;
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
        }   

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Rectangle bounds = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
            Rectangle source = _atlas[UserInterfacePieceNames.Parchment];
            spriteBatch.Draw(_atlas.Texture, bounds, source, Color.White);

            if (string.IsNullOrEmpty(Text)) return;
            // The text is inset 48 pixels right and 16 pixels down from the panel's corner, with
            // no wrapping or clipping.
            spriteBatch.DrawString(_font, Text, Position + new Vector2(48, 16), Color.Black);
        }
    }
}
