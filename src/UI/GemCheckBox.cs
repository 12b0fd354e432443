/*
 * Draws a labelled checkbox from the UI1 atlas and flips Value when the left mouse button or a
 * touch is pressed inside its hit rectangle, then reports the change through OnChange. The label
 * sits right of the box by default or left of it when TextOnLeft is set, and Update and Draw must
 * place the box at the same offset.
 */
namespace ElysiumSkies.Common.UI
{
    using Data;
    using Extensions;
    using Input;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;

    public class GemCheckBox : UserInterfaceControl
    {
        private Rectangle _bounds;
        private UserInterfaceTextureAtlas _atlas => Database.UserInterfaceTextureAtlases[TextureNames.UI1];
        private SpriteFont _smallFont => Database.Fonts[FontNames.LuminariSmall];

        public bool Value { get; set; }
        public string Text { get; set; }
        public Color Color { get; set; }
        public Action<GemCheckBox> OnChange { get; set; }
        public bool TextOnLeft { get; set; }

        public GemCheckBox(Vector2 position)
        {
            Position = position;
            Color = Color.White;
            // Value is still false during construction, so Size always comes from the Unchecked
            // piece.
            var rect = _atlas[Value ? UserInterfacePieceNames.Checked : UserInterfacePieceNames.Unchecked];
            Size = new Vector2(rect.Width, rect.Height);
            // The hit area is twice the sprite size and is fixed here, unless the label is on the
            // left, where Update moves it onto the box. Changing Position later does not move it.
            _bounds = new Rectangle(X, Y, Width * 2, Height * 2).AdjustForScreen();
            IsVisible = true;
            IsEnabled = true;
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
            if (!IsEnabled || !IsVisible)
            {
                return;
            }
            // With the label on the left the box starts at the label's measured width plus 16, the
            // same offset Draw uses, so the hit area is rebuilt each frame to follow Text.
            if (TextOnLeft)
            {
                _bounds = new Rectangle(X + (int)_smallFont.MeasureString(Text).X + 16, Y, Width * 2, Height * 2).AdjustForScreen();
            }
            // Mouse and touch are joined with or, so one Update flips Value at most once even when
            // both report a press.
            if (input.Mouse.IsPressed(MouseButtons.Left, _bounds) || input.Touch.IsPressed(_bounds))
            {
                Value = !Value;
                OnChange?.Invoke(this);
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsVisible)
            {
                return;
            }
            var rect = _atlas[Value ? UserInterfacePieceNames.Checked : UserInterfacePieceNames.Unchecked];
            if (!TextOnLeft)
            {
                // Each label is drawn twice: a 75 percent black copy offset by 2 pixels as a
                // shadow, then the coloured text.
                spriteBatch.DrawString(_smallFont, Text, Position + new Vector2(rect.Width + 32, 2), Color.Black.WithOpacity(.75F));
                spriteBatch.DrawString(_smallFont, Text, Position + new Vector2(rect.Width + 30, 0F), Color);

                // The box is drawn at the sprite's own size, while the hit rectangle is built from
                // twice that size.
                var pos = new Rectangle(X, Y, rect.Width, rect.Height);
                spriteBatch.Draw(_atlas.Texture, pos, rect, Color.White);
            }
            else
            {
                var size = _smallFont.MeasureString(Text);
                spriteBatch.DrawString(_smallFont, Text, Position + new Vector2(2, 6), Color.Black.WithOpacity(.75F));
                spriteBatch.DrawString(_smallFont, Text, Position + new Vector2(0F, 4), Color);

                var pos = new Rectangle(X + (int)size.X + 16, Y, rect.Width, rect.Height);
                spriteBatch.Draw(_atlas.Texture, pos, rect, Color.White);
            }
        }
    }
}
