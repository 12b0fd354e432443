/*
 * Draws a panel or parchment piece from the UI2 atlas, stretched to Size at Position. Update does
 * nothing, so OnClick fires only through Click, and Draw does not check IsVisible.
 */
namespace ElysiumSkies.Common.UI
{
    using Data;
    using Extensions;
    using Input;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;

    public class GemPanel : UserInterfaceControl
    {
        private GemPanelType _type;
        private UserInterfaceTextureAtlas _atlas => Database.UserInterfaceTextureAtlases[TextureNames.UI2];

        /// <summary>
        /// Any panel type not listed falls back to the small panel piece.
        /// </summary>
        private string _key
        {
            get
            {
                if (_type == GemPanelType.Small)
                {
                    return UserInterfacePieceNames.SmallPanel;
                }
                if (_type == GemPanelType.Large)
                {
                    return UserInterfacePieceNames.LargePanel;
                }
                if (_type == GemPanelType.Long)
                {
                    return UserInterfacePieceNames.LongPanel;
                }
                if (_type == GemPanelType.Parchment)
                {
                    return UserInterfacePieceNames.Parchment;
                }
                return UserInterfacePieceNames.SmallPanel;
            }
        }

        public Action<GemPanel> OnClick { get; set; }

        public GemPanel(GemPanelType type, Vector2 position, Vector2 size)
        {
            _type = type;
            Position = position;
            Size = size;
            // Bounds is computed once here; later changes to Position or Size do not update it.
            Bounds = new Rectangle(X, Y, Width, Height).AdjustForScreen();
            IsVisible = true;
            IsEnabled = true;
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The piece is stretched to Width by Height, so its aspect ratio follows Size.
            var pos = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
            var rect = _atlas[_key];
            spriteBatch.Draw(_atlas.Texture, pos, rect, Color.White);
        }

        public void Click()
        {
            OnClick?.Invoke(this);
        }
    }
}
