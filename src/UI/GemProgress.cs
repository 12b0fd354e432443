/*
 * Draws a horizontal, gem-coloured progress bar from the UI1 atlas: a background piece stretched
 * over the control and a coloured fill whose width follows Value. Update clamps Value and caches
 * both the fill fraction and the IsFull flag. Draw reads only that cached fraction, so Update must
 * run before Draw for a change to Value to show. The control reads no input itself; other code
 * calls Click to raise OnClick.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.UI
{
    public class GemProgress : UserInterfaceControl
    {
        /// <summary>
        /// Looked up from the Database each time it is read, so the control holds no atlas
        /// reference of its own.
        /// </summary>
        private UserInterfaceTextureAtlas _atlas => Database.UserInterfaceTextureAtlases[TextureNames.UI1];

        private GemProgressColor _color;
        private float _percent;

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public int Value {get;set; }

        public bool IsFull {get;set; }

        /// <summary>
        /// Maps the colour to the atlas piece used for the fill; any colour not listed falls back
        /// to the green fill.
        /// </summary>
        private string _key
        {
            get
            {
                switch (_color)
                {
                    case GemProgressColor.Green:
                        return UserInterfacePieceNames.GreenProgressFill;
                    case GemProgressColor.Red:
                        return UserInterfacePieceNames.RedProgressFill;
                    case GemProgressColor.Purple:
                        return UserInterfacePieceNames.PurpleProgressFill;
                    case GemProgressColor.Yellow:
                        return UserInterfacePieceNames.YellowProgressFill;
                    case GemProgressColor.Blue:
                        return UserInterfacePieceNames.BlueProgressFill;
                    default:
                        return UserInterfacePieceNames.GreenProgressFill;
                }
            }
        }
        
        public Action<GemProgress> OnClick { get; set; }

        public GemProgress(GemProgressColor color, Vector2 position, int width = 458)
        {
            Minimum = 0;
            Maximum = 100;
            Value = 100;

            _color = color;
            Position = position;
            Size = new Vector2(width, 44);
            // Bounds gets a screen-adjusted rectangle, while Draw places itself from the
            // unadjusted Position and Size.
            Bounds = new Rectangle(X, Y, Width, Height).AdjustForScreen();

            IsVisible = true;
            IsEnabled = true;
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
            // Reset on each Update, so IsFull is true only on a frame where Value has reached
            // Maximum.
            IsFull = false;

            // Check that value Is within min and max, if not correct Value
            if (Value < Minimum)
                Value = Minimum;
            if (Value >= Maximum)
            {
                Value = Maximum;
                IsFull = true;
            }

            // The fraction divides by Maximum alone. For example, Value 50 with Maximum 100 gives
            // 0.5.
            _percent = (float)Value / Maximum;
        }   

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsVisible) return;

            Rectangle source;

            Rectangle bounds = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
            source = _atlas[UserInterfacePieceNames.ProgressBackground];
            spriteBatch.Draw(_atlas.Texture, bounds, source, Color.White);

            // The fill sits 12 pixels in from each side, starts 8 pixels down and is 12 pixels
            // high. At width 458 and _percent 0.5 it is (458 - 24) * 0.5 = 217 pixels wide.
            bounds = new Rectangle((int)Position.X + 12, (int)Position.Y + 8, (int)((Width - 24) * _percent), 12);
            source = _atlas[_key];
            spriteBatch.Draw(_atlas.Texture, bounds, source, Color.White);

        }

        public void Click()
        {
            // Nothing happens when no handler is set.
            OnClick?.Invoke(this);
        }
    }
}
