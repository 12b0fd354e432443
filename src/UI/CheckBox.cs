/*
 * A toggle that flips Value and calls OnChange whenever a left mouse press or a touch press lands
 * in its hit area. It draws one of two tiles from the UI tileset with a shadowed label beside it.
 * The tileset, font and tiles are looked up in Database on every access, so they must be loaded
 * before Update or Draw run. With TextOnLeft, the label comes first and both the hit area and the
 * box shift right by the label width plus 16; otherwise the box sits at Position with the label to
 * its right.
 */
using System;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.Sprites;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace ElysiumSkies.Common.UI
{
    public class CheckBox : UserInterfaceControl
    {
        private SpriteSheet _tileset
        {
            get { return Database.Tilesets["UI_Tiles"]; }
        }

        public bool Value { get; set; }
        public string Text { get; set; }
        public Color Color { get; set; }
        public Action OnChange { get; set; }
        public bool TextOnLeft { get; set; }
        private Rectangle _bounds;
        private SpriteFont _smallFont
        {
            get { return Database.Fonts[FontNames.UserInterfaceFontSmall]; }
        }
        private Rectangle _falseTile
        {
            // These two tile indices select the images Draw uses for a false and a true Value.
            get { return _tileset[663]; }
        }

        private Rectangle _trueTile
        {
            get { return _tileset[693]; }
        }

        public CheckBox(Vector2 position)
        {
            Position = position;
            Color = Color.White;
            Size = new Vector2(32, 32);
            // The hit area and the drawn box are twice Size, so a 32 by 32 control covers 64 by 64
            // pixels. With the label on the left, Update moves the hit area onto the box.
            _bounds = new Rectangle(X, Y, Width * 2, Height * 2).AdjustForScreen();
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
            if (TextOnLeft)
            {
                // Recomputed every frame so the hit area follows changes to Text. A label 120
                // pixels wide puts the left edge of the box at X + 136, matching where Draw places
                // it.
                _bounds = new Rectangle(X + (int)_smallFont.MeasureString(Text).X + 16, Y, Width * 2, Height * 2).AdjustForScreen();
            }
            // Either input can toggle. If both report a press in the same frame, the ||
            // short-circuits and Value still flips only once.
            if (input.Mouse.IsPressed(MouseButtons.Left, _bounds) || input.Touch.IsPressed(_bounds))
            {                
                Value = !Value;
                OnChange?.Invoke();
            }         
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            var tile = _falseTile;
            if (Value)
            {
                tile = _trueTile;
            }

            if (TextOnLeft)
            {
                var textOffset = _smallFont.MeasureString(Text);
                // The label is drawn twice. A black copy at 75% opacity, offset 2 pixels right and
                // down, acts as a shadow under the coloured text.
                spriteBatch.DrawString(_smallFont, Text, Position + new Vector2(2, 6),
                    Color.Black.WithOpacity(0.75f));
                spriteBatch.DrawString(_smallFont, Text, Position + new Vector2(0, 4), Color);
                spriteBatch.Draw(_tileset.Texture, new Rectangle(X + (int)textOffset.X + 16, Y, Width * 2, Height * 2),
                    tile, Color.White);
            }
            else
            {
                spriteBatch.Draw(_tileset.Texture, new Rectangle(X, Y, Width * 2, Height * 2), tile, Color.White);
                // The label's x offset is the tile's source-rectangle width plus 40, or plus 42
                // for the shadow. It does not depend on the drawn box width of Width * 2.
                spriteBatch.DrawString(_smallFont, Text, Position + new Vector2(tile.Width + 42, 10),
                    Color.Black.WithOpacity(0.75f));
                spriteBatch.DrawString(_smallFont, Text, Position + new Vector2(tile.Width + 40, 8), Color);
            }
        }
    }
}
