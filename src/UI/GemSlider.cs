/*
 * Gem-coloured slider built from the same atlas pieces as the progress bar, plus a draggable
 * handle. Each Update reads mouse and touch holds over three screen-adjusted hit areas: the track,
 * a 64-pixel strip to its right that jumps to Maximum, and a 64-pixel strip to its left that jumps
 * to Minimum. It then clamps Value, raises OnChange if Value differs from the start of the frame,
 * and caches the fill fraction and handle rectangle that Draw reads. The Width setter rebuilds the
 * hit areas so they follow a resize.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.Sprites;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.UI
{
    public class GemSlider : UserInterfaceControl
    {
        private UserInterfaceTextureAtlas _atlas => Database.UserInterfaceTextureAtlases[TextureNames.UI1];

        private GemProgressColor _color;
        private float _percent;
        private Rectangle _sliderBounds;

        /// <summary>
        /// Value as it stood at the start of the current Update; it is compared at the end to
        /// decide whether OnChange fires.
        /// </summary>
        private int _lastValue { get; set; }
        /// <summary>
        /// Hit areas in screen coordinates: the track itself, then the 64-pixel strips just past
        /// its right and left ends.
        /// </summary>
        private Rectangle _bounds, _maxBounds, _minBounds;

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public int Value {get;set; }

        public bool IsFull {get;set; }

        public Action<GemSlider> OnChange { get; set; }

        public override int Width
        {
            get
            {
                return (int)Size.X;
            }
            set
            {
                Size = new Vector2(value, Size.Y);
                // Uses the new Width, because Size was assigned on the line above. Bounds is not
                // rebuilt here.
                _bounds = new Rectangle(X, Y, Width, Height).AdjustForScreen();
                _maxBounds = new Rectangle(X + Width, Y, 64, Height).AdjustForScreen();
                _minBounds = new Rectangle(X - 64, Y, 64, Height).AdjustForScreen();
            }
        }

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
        
        public Action<GemSlider> OnClick { get; set; }

        public GemSlider(GemProgressColor color, Vector2 position, int width = 458)    
        {
            Minimum = 0;
            Maximum = 100;
            Value = 100;

            _color = color;
            Position = position;
            Size = new Vector2(width, 44);
            Bounds = new Rectangle(X, Y, Width, Height).AdjustForScreen();

            IsVisible = true;
            IsEnabled = true;

            // Builds the same three hit areas as the Width setter, from the width passed in.
            _bounds = new Rectangle(X, Y, Width, Height).AdjustForScreen();
            _maxBounds = new Rectangle(X + Width, Y, 64, Height).AdjustForScreen();
            _minBounds = new Rectangle(X - 64, Y, 64, Height).AdjustForScreen();

            // Starts equal to Value, so the first Update raises OnChange only if input moves it.
            _lastValue = Value;
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
            IsFull = false;
            _lastValue = Value;

            if (input.Mouse.IsHeld(MouseButtons.Left, _bounds) ||
                input.Touch.IsHeld(_bounds))
            {
                // The position comes from the mouse when the hold was detected on the mouse, and
                // from touch otherwise.
                float touchX = (input.Mouse.IsHeld(MouseButtons.Left, _bounds) ? input.Mouse.Position.X : input.Touch.Position.X) - _bounds.X;
                float percent = touchX / _bounds.Width;
                // Scaled across Minimum..Maximum. Example: a touch 229 pixels into a 458-wide area
                // with 0..100 gives 50.
                Value = (int)(Minimum + percent * (Maximum - Minimum));
            }
            
            // Checked after the track, so an end strip held this frame overrides a value read from
            // the track. The left strip is checked last and wins over the right one.
            if (input.Mouse.IsHeld(MouseButtons.Left, _maxBounds) ||
                input.Touch.IsHeld(_maxBounds))
            {
                Value = Maximum;
            }

            if (input.Mouse.IsHeld(MouseButtons.Left, _minBounds) ||
                input.Touch.IsHeld(_minBounds))
            {
                Value = Minimum;
            }

            // Check that value Is within min and max, if not correct Value
            if (Value > Maximum)
                Value = Maximum;
            if (Value < Minimum)
                Value = Minimum;

            // Fires only when the clamped Value differs from its value at the start of the frame.
            // IsFull is still false inside the handler, because it is set further down.
            if (_lastValue != Value)
            {
                OnChange?.Invoke(this);
            }

            // Check that value Is within min and max, if not correct Value
            if (Value < Minimum)
                Value = Minimum;
            // IsFull marks a frame on which Value has reached Maximum.
            if (Value >= Maximum)
            {
                Value = Maximum;
                IsFull = true;
            }

            // Fraction of the Minimum..Maximum range. For example, Value 25 in 0..100 gives 0.25.
            _percent = (float)(Value - Minimum) / (Maximum - Minimum);
            var sliderTile = _atlas[UserInterfacePieceNames.Slider];
            // Left offset of the handle inside the track. At width 458 and 0.25 it is (458 - 24) *
            // 0.25 = 108 pixels.
            var left = (int)((Width - 24) * _percent);
            // Raises the handle by a quarter of its height less 4 pixels, so it overhangs the bar.
            // A 32-pixel-high handle tile would sit 4 pixels up.
            int offset = (sliderTile.Height / 4) - 4;
            _sliderBounds = new Rectangle((int)(Position.X + left), (int)(Position.Y - offset), sliderTile.Width, sliderTile.Height).AdjustForScreen();
        }   

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsVisible) return;

            Rectangle source;

            Rectangle bounds = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
            source = _atlas[UserInterfacePieceNames.ProgressBackground];
            spriteBatch.Draw(_atlas.Texture, bounds, source, Color.White);

            // The fill uses the same insets as GemProgress: 12 pixels in, 8 pixels down and 12
            // pixels high.
            bounds = new Rectangle((int)Position.X + 12, (int)Position.Y + 8, (int)((Width - 24) * _percent), 12);
            source = _atlas[_key];
            spriteBatch.Draw(_atlas.Texture, bounds, source, Color.White);

            source = _atlas[UserInterfacePieceNames.Slider];
            // The handle rectangle was stored screen-adjusted in Update and is converted here for
            // drawing.
            spriteBatch.Draw(_atlas.Texture, _sliderBounds.AdjustForDrawableScreen(), source, Color.White);

        }

        public void Click()
        {
            OnClick?.Invoke(this);
        }
    }
}
