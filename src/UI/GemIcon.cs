/*
 * Draws an icon badge: a large circle or a small square frame from the UI1 atlas with an icon from
 * the UIIcons atlas on top, or only the health piece for the heart icon. Update does nothing, so
 * OnClick fires only when other code calls Click.
 */
namespace ElysiumSkies.Common.UI
{
    using Data;
    using Extensions;
    using Input;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;

    public class GemIcon : UserInterfaceControl
    {
        private UserInterfaceTextureAtlas _atlas => Database.UserInterfaceTextureAtlases[TextureNames.UI1];
        private UserInterfaceTextureAtlas _icons => Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];

        private string _iconName;
        private bool _small;

        public Action<GemIcon> OnClick { get; set; }
        public float IconScale { get; set; }
        public Vector2 IconOffset { get; set; }

        /// <summary>
        /// Size is fixed at 133 by 133, or 68 by 71 when small, and Bounds is computed once from it
        /// here.
        /// </summary>
        public GemIcon(string iconName, Vector2 position, bool small = false)
        {
            _small = small;
            _iconName = iconName;
            Position = position;
            Size = new Vector2(133, 133);
            if (_small)
            {
                Size = new Vector2(68, 71);
            }
            Bounds = new Rectangle(X, Y, Width, Height).AdjustForScreen();
            IsVisible = true;
            IsEnabled = true;

            IconScale = 1F;
            IconOffset = Vector2.Zero;
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The heart replaces both frame and icon with the Health piece stretched to Size.
            if (_iconName == UIIcons.Heart)
            {
                var pos = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
                var rect = _atlas[UserInterfacePieceNames.Health];
                spriteBatch.Draw(_atlas.Texture, pos, rect, Color.White);
                return;
            }
            if (!_small)
            {
                var pos = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
                var rect = _atlas[UserInterfacePieceNames.BigCircle];
                spriteBatch.Draw(_atlas.Texture, pos, rect, Color.White);
                // UIIcons.None draws the empty frame only.
                if (_iconName == UIIcons.None)
                {
                    return;
                }
                rect = _icons[_iconName];
                // Large icons sit 14 right of and 4 above Position, plus IconOffset, at 128 times
                // IconScale; IconScale 0.5 gives a 64 by 64 icon.
                pos = new Rectangle((int)(Position.X + 14 + IconOffset.X), (int)(Position.Y - 4 + IconOffset.Y), (int)(IconScale * 128), (int)(IconScale * 128));
                var color = Color.White;
                spriteBatch.Draw(_icons.Texture, pos, rect, color);
            }
            else
            {
                var pos = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
                var rect = _atlas[UserInterfacePieceNames.Unchecked];
                spriteBatch.Draw(_atlas.Texture, pos, rect, Color.White);
                if (_iconName == UIIcons.None)
                {
                    return;
                }
                rect = _icons[_iconName];
                // Small icons use a 10 and 6 offset and a 48-pixel base size, so IconScale 1 with
                // no IconOffset gives a 48 by 48 icon ending at 58 and 54, inside the 68 by 71
                // frame.
                pos = new Rectangle((int)(Position.X + 10 + IconOffset.X), (int)(Position.Y + 6 + IconOffset.Y), (int)(IconScale * 48), (int)(IconScale * 48));
                var color = Color.White;
                spriteBatch.Draw(_icons.Texture, pos, rect, color);
            }
        }

        public void Click()
        {
            OnClick?.Invoke(this);
        }

        /// <summary>
        /// Takes effect on the next Draw; UIIcons.None leaves the frame empty.
        /// </summary>
        public void ChangeIcon(string iconName)
        {
            _iconName = iconName;
        }
    }
}
