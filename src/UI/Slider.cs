/*
 * Horizontal value slider drawn from tiles of the UI_Tiles sheet: a capped track, a tinted fill
 * and a two-piece handle. Update reads mouse and touch holds on the track and on 64-pixel strips
 * past either end, then clamps Value to Minimum..Maximum. It converts Value to a pixel length
 * stored in _valueX and raises OnChange if Value moved this frame. Draw reads only _valueX and the
 * current size, so Update must run first for a new Value to show.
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
    public class Slider : UserInterfaceControl
    {
        /// <summary>
        /// The sheet and tiles are read from the Database on each access; the numbers are tile
        /// indices within that sheet.
        /// </summary>
        private SpriteSheet _tileset => Database.Tilesets["UI_Tiles"];
        private Rectangle _sliderTile => _tileset[701];
        private Rectangle _sliderBottomTile => _tileset[700];
        private Rectangle _leftTile => _tileset[793];
        private Rectangle _midTile => _tileset[794];
        private Rectangle _rightTile => _tileset[795];

        private Texture2D _onePixel => Database.Textures[TextureNames.OnePixel];
        private Rectangle _leftFillTile => _tileset[853];
        private Rectangle _midFillTile => _tileset[854];
        private Rectangle _rightFillTile => _tileset[855];
        /// <summary>
        /// Pixel length of the filled part. Update sets it, and Draw uses it to place the fill end
        /// and the handle.
        /// </summary>
        private int _valueX;

        public int Value { get; set; }
        public int Minimum { get; set; }
        public int Maximum { get; set; }
        public Color FillColor { get; set; }
        public Action OnChange { get; set; }

        private int _lastValue { get; set; }
        private Rectangle _bounds, _maxBounds, _minBounds, _sliderBounds;

        /// <summary>
        /// Resizing rebuilds the three hit areas; the fill and handle positions follow at the next
        /// Update.
        /// </summary>
        public override int Width
        {
            get
            {
                return (int)Size.X;
            }
            set
            {
                Size = new Vector2(value, Size.Y);
                _bounds = new Rectangle(X, Y, Width, Height).AdjustForScreen();
                _maxBounds = new Rectangle(X + Width, Y, 64, Height).AdjustForScreen();
                _minBounds = new Rectangle(X - 64, Y, 64, Height).AdjustForScreen();
            }
        }

        public Slider(Vector2 position)
        {
            Position = position;
            // The default track is 480 by 64, and Height also sets the square size of each track
            // tile.
            Size = new Vector2(480, 64);
            Minimum = 0;
            Maximum = 100;
            Value = Maximum;
            FillColor = Color.Red;
            _bounds = new Rectangle(X, Y, Width, Height).AdjustForScreen();
            _maxBounds = new Rectangle(X + Width, Y, 64, Height).AdjustForScreen();
            _minBounds = new Rectangle(X - 64, Y, 64, Height).AdjustForScreen();
            _lastValue = Value;
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
            _lastValue = Value;

            if (input.Mouse.IsHeld(MouseButtons.Left, _bounds) ||
                input.Touch.IsHeld(_bounds))
            {
                // The X comes from the mouse when the mouse triggered the hold, else from touch.
                float touchX = (input.Mouse.IsHeld(MouseButtons.Left, _bounds) ? input.Mouse.Position.X : input.Touch.Position.X) - _bounds.X;
                // Pointer distance as a fraction of the track width. A hold 120 pixels into a
                // 480-wide track gives 0.25, so Value becomes 25 for 0..100.
                float touchPercent = touchX / _bounds.Width;
                Value = (int)(Minimum + touchPercent * (Maximum - Minimum));
            }

            if (input.Mouse.IsHeld(MouseButtons.Left, _maxBounds) ||
                input.Touch.IsHeld(_maxBounds))
            {
                Value = Maximum;
            }

            // Checked last, so the left strip wins if both strips report a hold.
            if (input.Mouse.IsHeld(MouseButtons.Left, _minBounds) ||
                input.Touch.IsHeld(_minBounds))
            {
                Value = Minimum;
            }
            // Value is clamped before the pixel length is computed, so _valueX stays between 0 and
            // the full fill length.
            if (Value > Maximum)
                Value = Maximum;
            if (Value < Minimum)
                Value = Minimum;

            var percent = (float)(Value - Minimum) / (Maximum - Minimum);
            // Fill width scales by Value's share of Minimum..Maximum across the track less two
            // fill-tile widths plus 16.
            _valueX = (int)((Width - (_rightFillTile.Width * 2) + 16) * percent);

            // Raised after _valueX is updated, so a handler sees the new state; the handler
            // receives no argument.
            if (_lastValue != Value)
            {
                OnChange?.Invoke();
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_tileset.Texture,
                new Rectangle(X, Y, Height, Height),
                _leftTile,
                Color.White);

            // Middle tiles step by Height between the two square end caps. At width 480 and height
            // 64, six tiles are drawn, covering X + 64 to X + 448.
            for (int i = 0; i < Width - (Height * 2); i += Height)
            {
                spriteBatch.Draw(_tileset.Texture,
                    new Rectangle(X + Height + i, Y, Height, Height),
                    _midTile,
                    Color.White);
            }

            // The right cap is placed two right-tile widths in from the right edge, not one Height
            // in.
            int rightX = X + Width - (_rightTile.Width * 2);
            spriteBatch.Draw(_tileset.Texture,
                new Rectangle(rightX, Y, Height, Height),
                _rightTile,
                Color.White);

            // Draw value
            spriteBatch.Draw(_tileset.Texture, 
                new Rectangle(X + 38, Y + 4, _valueX - _rightFillTile.Width + 10, Height - 8),
                _midFillTile,
                FillColor);

            // The left end of the fill sits 6 pixels in and 4 pixels down, and is 8 pixels shorter
            // than the track. Every fill piece is tinted with FillColor.
            spriteBatch.Draw(_tileset.Texture,
                new Rectangle(X + 6, Y + 4, _leftFillTile.Width, Height - 8),
                _leftFillTile,
                FillColor);

            // The right end of the fill follows its length, at X + _valueX - fill tile width + 44.
            spriteBatch.Draw(_tileset.Texture,
                new Rectangle(X + _valueX - _rightFillTile.Width - 4 + 48, Y + 4, _rightFillTile.Width, Height - 8),
                _rightFillTile,
                FillColor);

            // Draw slider control
            spriteBatch.Draw(_tileset.Texture,
                new Vector2(X + _valueX + _rightFillTile.Width - (_sliderTile.Width / 4), Position.Y),
                _sliderTile,
                Color.White);

            // The lower handle piece sits half the Height below the upper one. Both are at X +
            // _valueX plus one fill-tile width, less a quarter of the handle width.
            spriteBatch.Draw(_tileset.Texture,
                new Vector2(X + _valueX + _rightFillTile.Width - (_sliderTile.Width / 4), Position.Y + (Height/2)),
                _sliderBottomTile,
                Color.White);
        }
    }
}
