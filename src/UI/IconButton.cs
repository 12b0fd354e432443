/*
 * Touch-driven button that draws a background texture, a centred icon from the icon atlas and an
 * optional caption. Update tracks a pressed state from touch press and release and raises OnClick
 * when the touch is released over Bounds. The toggle methods can hold the button pressed, and
 * IsDisabled stops Update from changing anything. Draw reads the pressed state to swap textures
 * and shift the icon and caption downward, and HalfSize halves the drawn background and icon.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.UI
{
    public class IconButton : UserInterfaceControl
    {
        /// <summary>
        /// Set by touch input or by the toggle methods; Draw uses it to choose the texture and the
        /// offsets.
        /// </summary>
        private bool _isPressed;
        private IconNames _iconName;
        private readonly Texture2D _upTexture, _downTexture;
        private Texture2D _onePixel => Database.Textures[TextureNames.OnePixel];
        private readonly SpriteFont _font;
        private bool _isToggled;
        private bool _isDisabled;
        private bool _isHalfSize;

        public string Text { get; set; }
        public Color Color { get; set; }
        public Action<IconButton> OnClick { get; set; }
        public bool HasShadow { get; set; }
        public Vector2 IconSize { get; set; }
        public bool IsVisible { get; set; }
        public bool ShowBackground { get; set; }
        public bool IsDisabled { get => _isDisabled; set => _isDisabled = value; }

        public IconButton(Texture2D texture, Texture2D activeTexture, IconNames icon, SpriteFont font, Vector2 position, bool halfButton = false, bool center = false, bool useCustomOffset = false)
        {
            _upTexture = texture;
            _downTexture = activeTexture;
            _iconName = icon;

            _font = font;
            Position = position;
            // Size and IconSize both start at the full pixel size of the up texture.
            Size = new Vector2(_upTexture.Width, _upTexture.Height);
            Bounds = new Rectangle(X, Y, Width, Height).AdjustForScreen();
            Color = Color.Black;
            Text = string.Empty;
            IconSize = new Vector2(texture.Width, texture.Height);
            IsVisible = true;
            ShowBackground = true;
        }

        public void HalfSize()
        {
            // Uses integer division, so odd sizes round down; for example, 101 becomes 50.
            Size = new Vector2(_upTexture.Width / 2, _upTexture.Height / 2);
            Bounds = new Rectangle(X, Y, Width, Height).AdjustForScreen();
            IconSize = new Vector2(_upTexture.Width / 2, _upTexture.Height / 2);
            _isHalfSize = true;
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
            // While disabled, the pressed state stays as it was and no click is raised.
            if (IsDisabled) return;

            // Only a new press inside Bounds sets the flag; once set, it stays set until a
            // release.
            if (!_isPressed)
            {
                _isPressed = input.Touch.IsPressed(Bounds);
            }

            // A release over Bounds counts as a click. A release anywhere else only cancels the
            // press, so sliding off the button before lifting avoids the click.
            if (input.Touch.IsReleased(Bounds))
            {
                _isPressed = false;
                OnClick?.Invoke(this);
            } else if (input.Touch.IsReleased())
            {
                _isPressed = false;
            }

            // Applied last, so a toggled button is still drawn pressed even after a release
            // cleared the flag.
            if (_isToggled)
                _isPressed = true;
        }

        /// <summary>
        /// Number of pixels the caption moves down while the button is pressed.
        /// </summary>
        const int _pressedOffset = 18;

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsVisible) return;

            Vector2 textSize = _font.MeasureString(Text);
            var texture = _isPressed ? _downTexture : _upTexture;
            int yOffset = _isPressed ? _pressedOffset : 0;
            int x = X, y = Y;
            var textOffset = new Vector2((Width / 2f) - (textSize.X / 2), 
                (Height / 2f) - (textSize.Y / 2) + yOffset);

            Vector2 displayPosition = new Vector2(x, y);
            Vector2 offset = Vector2.Zero;
            // When both textures are the same, the texture swap shows no change, so the background
            // itself shifts 12 pixels down while pressed.
            if (_downTexture == _upTexture && _isPressed)
            {
                offset = new Vector2(0, 12);
            }

            // Background size follows the texture, halved after HalfSize: a 128x128 texture draws
            // at 64x64.
            int xPos = (int)(displayPosition.X + offset.X), 
                yPos = (int)(displayPosition.Y + offset.Y),
                width = texture.Width / (_isHalfSize ? 2 : 1), 
                height = texture.Height / (_isHalfSize ? 2 : 1);

            var bounds = new Rectangle(xPos, yPos, width, height);
            if (HasShadow && ShowBackground)
            {
                var shadowBounds = new Rectangle(xPos, yPos + 4, width, height);
                // The shadow is the same texture tinted 75% black and drawn 4 pixels lower. It is
                // drawn first, so it sits behind.
                spriteBatch.Draw(texture, shadowBounds, Color.Black.WithOpacity(0.75f));
            }

            if (ShowBackground)
                spriteBatch.Draw(texture, bounds, Color.White);

            // offset
            if (_isPressed)
                offset = new Vector2(0, 12);

            var pos = displayPosition + offset;
            var iconTexture = Database.Icons.Texture;
            var iconRect = Database.Icons[_iconName];

            // Icons
            bounds = new Rectangle((int)(pos.X + (width / 2) - IconSize.X / 2), (int)(pos.Y + (height / 2) - IconSize.Y / 2), (int)IconSize.X, (int)IconSize.Y);
            spriteBatch.Draw(iconTexture, bounds, iconRect, Color.White);

            // Draws the same text at the same position twice; the second pass, in Color, covers
            // the white one.
            spriteBatch.DrawString(_font, Text, displayPosition + textOffset, Color.White);
            spriteBatch.DrawString(_font, Text, displayPosition + textOffset, Color);

            // Dims the button with a 33% black overlay at the full texture size, starting 12
            // pixels above the pressed offset.
            if (_isDisabled)
            {
                float screenX = displayPosition.X + offset.X;
                float screenY = displayPosition.Y + offset.Y - 12;
                int screenWidth = texture.Width;
                int screenHeight = texture.Height;
                spriteBatch.Draw(_onePixel, new Rectangle((int)screenX, (int)screenY, screenWidth, screenHeight), Color.Black.WithOpacity(0.33f));
            }
        }

        public void Click()
        {
            OnClick?.Invoke(this);
        }

        public void Toggle()
        {
            _isToggled = !_isToggled;
            // Pressed follows the toggle, so toggling off also releases the button.
            _isPressed = _isToggled;
        }

        public void ToggleOff()
        {
            _isToggled = false;
            _isPressed = false;
            // Also clears the disabled state, so Update runs again.
            _isDisabled = false;
        }

        public void ToggleOn(bool isDisabled = false)
        {
            _isToggled = true;
            _isPressed = true;
            // Can hold the button pressed and disabled together, so touches cannot release it.
            _isDisabled = isDisabled;
        }

        public void Show()
        {
            IsVisible = true;
        }

        public void Hide()
        {
            IsVisible = false;
        }

        public void ChangeIcon(IconNames icon)
        {
            _iconName = icon;
        }
    }
}
