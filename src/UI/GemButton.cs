/*
 * Draws a gem-styled button from the UI1 atlas and turns touch input into clicks. Update sizes the
 * button from its atlas piece while Size is zero, rebuilds Bounds at Scale, and tracks a pressed
 * state from touch press and release. Draw then picks the sprite from the colour, the shape and
 * that pressed state, and layers an optional icon, centred text and, for white buttons, a border.
 * A toggled flag keeps the button drawn as pressed until it is cleared, and Click fires the same
 * OnClick callback from code.
 */
namespace ElysiumSkies.Common.UI
{
    using Data;
    using Extensions;
    using Input;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;

    public class GemButton : UserInterfaceControl
    {
        /// <summary>
        /// Atlas and font lookups go through Database on every access; none of them is cached in a
        /// field.
        /// </summary>
        private UserInterfaceTextureAtlas _atlas => Database.UserInterfaceTextureAtlases[TextureNames.UI1];
        private UserInterfaceTextureAtlas _uiIcons => Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];
        private SpriteFont _font => Database.Fonts[FontNames.LuminariMedium];
        private Texture2D _pixel => Database.Textures[TextureNames.OnePixel];
        /// <summary>
        /// Set by a touch press inside Bounds and cleared by a release; while the button is toggled
        /// it is forced back to true whenever _key is read and at the end of every Update.
        /// </summary>
        private bool _isPressed;
        private GemButtonType _buttonType;
        private GemButtonColor _color;
        private string _iconName;
        /// <summary>
        /// Drives the latched pressed look. Toggle flips only this flag, while ToggleOn and
        /// ToggleOff also set _isPressed and _isDisabled.
        /// </summary>
        private bool _isToggled;
        /// <summary>
        /// Only dims the icon in Draw and is set only through ToggleOn and ToggleOff; it does not
        /// block input, which IsEnabled controls.
        /// </summary>
        private bool _isDisabled;
        private GemButtonColor _baseColor;
        private GemButtonColor _hoverColor;

        public bool Rotate45 { get; set; }
        public float IconScale { get; set; }
        public Vector2 IconOffset { get; set; }
        public string Text { get; set; }
        public Color TextColor { get; set; }
        public Color BackgroundColor { get; set; }
        public bool UseHover { get; set; }
        public bool IsToggled { get => _isToggled; set => _isToggled = value; }
        /// <summary>
        /// Multiplies Size for both the hit rectangle in Update and every drawn rectangle in Draw;
        /// both constructors start it at 1.5.
        /// </summary>
        public float Scale { get; set; }

        /// <summary>
        /// Maps colour, shape and pressed state to an atlas piece name: when pressed it returns the
        /// piece whose name contains Up, otherwise the one with Down. White has no Circle entry, so
        /// a white circle, like any unmatched pair, falls through to GreenButtonUpLarge.
        /// </summary>
        private string _key
        {
            get
            {
                // Reading _key has a side effect: a toggled button is marked pressed here, so even
                // the size lookup in Update latches the pressed state.
                if (IsToggled)
                {
                    _isPressed = true;
                }
                if (_color == GemButtonColor.Green && _buttonType == GemButtonType.Large && _isPressed)
                {
                    return UserInterfacePieceNames.GreenButtonUpLarge;
                }
                if (_color == GemButtonColor.Green && _buttonType == GemButtonType.Large && !_isPressed)
                {
                    return UserInterfacePieceNames.GreenButtonDownLarge;
                }
                if (_color == GemButtonColor.Purple && _buttonType == GemButtonType.Large && _isPressed)
                {
                    return UserInterfacePieceNames.PurpleButtonUpLarge;
                }
                if (_color == GemButtonColor.Purple && _buttonType == GemButtonType.Large && !_isPressed)
                {
                    return UserInterfacePieceNames.PurpleButtonDownLarge;
                }
                if (_color == GemButtonColor.Red && _buttonType == GemButtonType.Large && _isPressed)
                {
                    return UserInterfacePieceNames.RedButtonUpLarge;
                }
                if (_color == GemButtonColor.Red && _buttonType == GemButtonType.Large && !_isPressed)
                {
                    return UserInterfacePieceNames.RedButtonDownLarge;
                }
                if (_color == GemButtonColor.Yellow && _buttonType == GemButtonType.Large && _isPressed)
                {
                    return UserInterfacePieceNames.YellowButtonUpLarge;
                }
                if (_color == GemButtonColor.Yellow && _buttonType == GemButtonType.Large && !_isPressed)
                {
                    return UserInterfacePieceNames.YellowButtonDownLarge;
                }
                if (_color == GemButtonColor.White && _buttonType == GemButtonType.Large && _isPressed)
                {
                    return UserInterfacePieceNames.WhiteButtonUpLarge;
                }
                if (_color == GemButtonColor.White && _buttonType == GemButtonType.Large && !_isPressed)
                {
                    return UserInterfacePieceNames.WhiteButtonDownLarge;
                }
                if (_color == GemButtonColor.Green && _buttonType == GemButtonType.Small && _isPressed)
                {
                    return UserInterfacePieceNames.GreenButtonUpSmall;
                }
                if (_color == GemButtonColor.Green && _buttonType == GemButtonType.Small && !_isPressed)
                {
                    return UserInterfacePieceNames.GreenButtonDownSmall;
                }
                if (_color == GemButtonColor.Purple && _buttonType == GemButtonType.Small && _isPressed)
                {
                    return UserInterfacePieceNames.PurpleButtonUpSmall;
                }
                if (_color == GemButtonColor.Purple && _buttonType == GemButtonType.Small && !_isPressed)
                {
                    return UserInterfacePieceNames.PurpleButtonDownSmall;
                }
                if (_color == GemButtonColor.Red && _buttonType == GemButtonType.Small && _isPressed)
                {
                    return UserInterfacePieceNames.RedButtonUpSmall;
                }
                if (_color == GemButtonColor.Red && _buttonType == GemButtonType.Small && !_isPressed)
                {
                    return UserInterfacePieceNames.RedButtonDownSmall;
                }
                if (_color == GemButtonColor.Yellow && _buttonType == GemButtonType.Small && _isPressed)
                {
                    return UserInterfacePieceNames.YellowButtonUpSmall;
                }
                if (_color == GemButtonColor.Yellow && _buttonType == GemButtonType.Small && !_isPressed)
                {
                    return UserInterfacePieceNames.YellowButtonDownSmall;
                }
                if (_color == GemButtonColor.White && _buttonType == GemButtonType.Small && _isPressed)
                {
                    return UserInterfacePieceNames.WhiteButtonUpSmall;
                }
                if (_color == GemButtonColor.White && _buttonType == GemButtonType.Small && !_isPressed)
                {
                    return UserInterfacePieceNames.WhiteButtonDownSmall;
                }

                if (_color == GemButtonColor.Green && _buttonType == GemButtonType.Circle && _isPressed)
                {
                    return UserInterfacePieceNames.GreenButtonUpCircle;
                }
                if (_color == GemButtonColor.Green && _buttonType == GemButtonType.Circle && !_isPressed)
                {
                    return UserInterfacePieceNames.GreenButtonDownCircle;
                }
                if (_color == GemButtonColor.Purple && _buttonType == GemButtonType.Circle && _isPressed)
                {
                    return UserInterfacePieceNames.PurpleButtonUpCircle;
                }
                if (_color == GemButtonColor.Purple && _buttonType == GemButtonType.Circle && !_isPressed)
                {
                    return UserInterfacePieceNames.PurpleButtonDownCircle;
                }
                if (_color == GemButtonColor.Red && _buttonType == GemButtonType.Circle && _isPressed)
                {
                    return UserInterfacePieceNames.RedButtonUpCircle;
                }
                if (_color == GemButtonColor.Red && _buttonType == GemButtonType.Circle && !_isPressed)
                {
                    return UserInterfacePieceNames.RedButtonDownCircle;
                }
                if (_color == GemButtonColor.Yellow && _buttonType == GemButtonType.Circle && _isPressed)
                {
                    return UserInterfacePieceNames.YellowButtonUpCircle;
                }
                if (_color == GemButtonColor.Yellow && _buttonType == GemButtonType.Circle && !_isPressed)
                {
                    return UserInterfacePieceNames.YellowButtonDownCircle;
                }
                return UserInterfacePieceNames.GreenButtonUpLarge;
            }
        }

        public Action<GemButton> OnClick { get; set; }
        private TouchManager _touch;

        /// <summary>
        /// Default button: large, green, with no icon (_iconName stays null, so Draw skips it),
        /// drawn at 1.5 times its atlas size.
        /// </summary>
        public GemButton()
        {
            _buttonType = GemButtonType.Large;
            _color = GemButtonColor.Green;
            IconScale = 1F;
            IconOffset = Vector2.Zero;
            IsVisible = true;
            IsEnabled = true;
            TextColor = Color.White;
            BackgroundColor = Color.White;
            _baseColor = _color;
            _hoverColor = GemButtonColor.Red;
            Scale = 1.5F;
        }

        /// <summary>
        /// An empty iconName means no icon is drawn; Size stays zero until the first Update fills
        /// it from the atlas piece.
        /// </summary>
        public GemButton(GemButtonColor color, GemButtonType type, string iconName = "")
        {
            _buttonType = type;
            _color = color;
            _iconName = iconName;
            IconScale = 1F;
            IconOffset = Vector2.Zero;
            IsVisible = true;
            IsEnabled = true;
            TextColor = Color.White;
            BackgroundColor = Color.White;
            _baseColor = _color;
            _hoverColor = GemButtonColor.Red;
            Scale = 1.5F;
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
            _touch = input.Touch;
            // The atlas size is used only while Size is zero, so a Size set by the caller, as
            // GemKeyboard does for its letter keys, is kept. Example: a 76 by 77 Size at Scale 1.5
            // gives a 114 by 115 hit rectangle, since 115.5 is truncated.
            if (Size == Vector2.Zero)
            {
                var rect = _atlas[_key];
                Size = new Vector2(rect.Width, rect.Height);
            }
            // Rebuilt every frame from X, Y and the scaled size, so moving or rescaling the button
            // takes effect on the next Update.
            Bounds = new Rectangle(X, Y, (int)(Width * Scale), (int)(Height * Scale)).AdjustForScreen();
            // A disabled button still gets fresh Bounds but skips the touch handling below, so it
            // never clicks or changes its pressed state here.
            if (!IsEnabled)
            {
                return;
            }
            if (!_isPressed)
            {
                _isPressed = input.Touch.IsPressed(Bounds);
            }
            // A release inside Bounds counts as a click whatever _isPressed was; a release
            // anywhere else clears the press without calling OnClick.
            if (input.Touch.IsReleased(Bounds))
            {
                _isPressed = false;
                OnClick?.Invoke(this);
            }
            else if (input.Touch.IsReleased())
            {
                _isPressed = false;
            }
            // Applied last so the release branches above cannot leave a toggled button drawn as
            // unpressed.
            if (_isToggled)
            {
                _isPressed = true;
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsVisible)
            {
                return;
            }
            // The sprite is drawn at Position at the scaled size, not at Bounds, which carries the
            // AdjustForScreen result used only for hit testing.
            var rect = _atlas[_key];
            var pos = new Rectangle((int)Position.X, (int)Position.Y, (int)(Width * Scale), (int)(Height * Scale));
            spriteBatch.Draw(_atlas.Texture, pos, rect, BackgroundColor);

            if (!string.IsNullOrEmpty(_iconName))
            {
                rect = _uiIcons[_iconName];
                // The icon is offset by 96 and 80 and sized 128, all times IconScale, plus
                // IconOffset. Example: IconScale 0.75 and IconOffset (8, 8) put it 80 right and 68
                // down from Position at 96 by 96.
                pos = new Rectangle((int)(Position.X + 96 * IconScale + IconOffset.X), (int)(Position.Y + 80 * IconScale + IconOffset.Y), (int)(IconScale * 128), (int)(IconScale * 128));
                var rotation = 0;
                var effect = SpriteEffects.None;
                var color = Color.White;
                // Rotate45 turns the icon 45 degrees and mirrors it, except for the Fist icon,
                // which is never rotated.
                if (Rotate45 && _iconName != UIIcons.Fist)
                {
                    rotation = 45;
                    effect = SpriteEffects.FlipHorizontally;
                }
                // The icon is dimmed while the button is pressed or has been toggled on as
                // disabled; the sprite shows pressing through _key.
                if (_isPressed || _isDisabled)
                {
                    color = Color.DimGray;
                }
                // The rotation origin is half the destination size, and the angle is kept in
                // degrees until converted here.
                spriteBatch.Draw(_uiIcons.Texture, pos, rect, color, MathHelper.ToRadians(rotation), new Vector2(pos.Width / 2, pos.Height / 2), effect, 0F);
            }

            if (!string.IsNullOrEmpty(Text))
            {
                var size = _font.MeasureString(Text);
                // Centring uses Scale, as the sprite does. A 76-pixel-wide button at Scale 1.5
                // centres text around x = 57.
                var centerX = Width * Scale / 2 - size.X / 2;
                var centerY = Height * Scale / 2 - size.Y / 2;
                spriteBatch.DrawStringWithShadow(_font, Text, Position + new Vector2(centerX, centerY), TextColor, Color.Black);
            }

            // White buttons get a border drawn last, over sprite, icon and text. Small buttons use
            // the small border; Large and Circle both use the large one.
            if (_color == GemButtonColor.White)
            {
                rect = _atlas[UserInterfacePieceNames.ButtonBorderLarge];
                if (_buttonType == GemButtonType.Small)
                {
                    rect = _atlas[UserInterfacePieceNames.ButtonBorderSmall];
                }
                pos = new Rectangle((int)Position.X, (int)Position.Y, (int)(Width * Scale), (int)(Height * Scale));
                spriteBatch.Draw(_atlas.Texture, pos, rect, Color.White);
            }
        }

        /// <summary>
        /// Fires OnClick from code without changing the pressed or toggled state.
        /// </summary>
        public void Click()
        {
            OnClick?.Invoke(this);
        }

        /// <summary>
        /// Flips only _isToggled; turning it off this way leaves _isPressed set until Update sees a
        /// touch release, whereas ToggleOff clears it at once.
        /// </summary>
        public void Toggle()
        {
            _isToggled = !_isToggled;
        }

        public void ToggleOff()
        {
            _isToggled = false;
            _isPressed = false;
            _isDisabled = false;
        }

        /// <summary>
        /// Latches the button as pressed; isDisabled also dims its icon until ToggleOff. Input
        /// still works, and a click while latched leaves it pressed.
        /// </summary>
        public void ToggleOn(bool isDisabled = false)
        {
            _isToggled = true;
            _isPressed = true;
            _isDisabled = isDisabled;
        }

        /// <summary>
        /// The new name is looked up in the icon atlas on the next Draw; an empty string hides the
        /// icon.
        /// </summary>
        public void ChangeIcon(string iconName)
        {
            _iconName = iconName;
        }
    }
}
