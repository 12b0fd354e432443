/*
 * A tappable control drawn from an up texture and a down texture, with text centred on it. Update
 * latches a press that begins inside Bounds and fires OnClick only when the touch is released
 * inside Bounds; a release anywhere else cancels the press. Toggle keeps the pressed look on. Draw
 * picks the texture from the pressed state and shifts the text down while pressed. Click invokes
 * OnClick directly, without any touch input.
 */
using System;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.UI
{
    public class Button : UserInterfaceControl
    {
        public string Text { get; set; }
        public Color Color { get; set; }
        public Action<Button> OnClick { get; set; } 
        public bool HasShadow { get; set; }
        public float OffsetX { get; set; } 

        private readonly Texture2D _upTexture;
        private readonly Texture2D _downTexture;
        private readonly SpriteFont _font;
        private bool _isPressed;
        private bool _isToggled;

		public Button(Texture2D texture, Texture2D activeTexture, SpriteFont font, Vector2 position)
        {
            _upTexture = texture;
            _downTexture = activeTexture;
            _font = font;

            Position = position;
            // Size, and so the Bounds used for touch hit tests, comes from the up texture after
            // AdjustForScreen.
            Size = new Vector2(_upTexture.Width, _upTexture.Height);
            Bounds = new Rectangle(X, Y, Width, Height).AdjustForScreen();

            Color = Color.Black;
            Text = string.Empty;
            OffsetX = 0.0f;
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
            // Once a press begins inside Bounds it stays latched across frames until a release
            // clears it.
            if (!_isPressed)
                _isPressed = input.Touch.IsPressed(Bounds);

            // A click counts only when a latched press is released inside Bounds. Any other
            // release drops the press without firing.
            if (_isPressed && input.Touch.IsReleased(Bounds))
            {
                _isPressed = false;
                OnClick?.Invoke(this);
            }
            else if (input.Touch.IsReleased())
            {
                _isPressed = false;
            }
                

            // While toggled, the pressed state is forced back on after every release, so the down
            // texture stays shown.
            if (_isToggled == true)
                _isPressed = true;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            var textSize = _font.MeasureString(Text);
            
            var texture = _isPressed ? _downTexture : _upTexture;
            var offset = _isPressed ? 18 : 0;
            
            int x = X;
            int y = Y;

            // Centres the text in the button. A 200 by 80 button with 100 by 20 text gives x 50 +
            // OffsetX and y 30, or y 48 when pressed.
            var textX = (Width/2f) - (textSize.X/2f) + OffsetX;
            var textY = (Height / 2f) - (textSize.Y/2f);
            var textOffset = new Vector2(textX, textY+offset);
            var displayPosition = new Vector2(x, y);

            Vector2 buttonOffset = Vector2.Zero;
            // When one texture serves both states, a press is shown by moving the whole button 12
            // pixels down.
            if (_downTexture == _upTexture && _isPressed)
            {
                buttonOffset = new Vector2(0.0f, 12.0f);
            }

            if (HasShadow)
            {
                spriteBatch.Draw(texture, displayPosition + new Vector2(0, 4) + buttonOffset, Color.Black.WithOpacity(0.75f));
			}

            spriteBatch.Draw(texture, displayPosition + buttonOffset, Color.White);
	        // The text is drawn in white and then again in Color at the same spot, so the second
	        // draw lies on top of the first.
	        spriteBatch.DrawString(_font, Text, displayPosition + textOffset, Color.White);
	        spriteBatch.DrawString(_font, Text, displayPosition + textOffset, Color);
        }

        public void Click()
        {
            if (OnClick != null) 
                OnClick(this);
        }

        public void Toggle()
        {
            _isToggled = !_isToggled;
        }

    }
}
