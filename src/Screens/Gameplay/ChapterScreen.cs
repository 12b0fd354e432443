/*
 * Shows a two-line chapter title card, with large then small text centred on black, and moves on
 * to the gameplay screen once the last line has finished. OnOpen must run before Update or Draw,
 * because it builds the FadingText list that both of them read. Each Update advances every line
 * with the frame time and then checks only the last one, and Draw picks the lines by index.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace ElysiumSkies.Common.Screens.Gameplay
{
    public class ChapterScreen : Screen
    {
        public override string Name => ElysiumSkies.Screens.ScreenNames.Chapter;

        private int _lineSpacing = 96;
        private Color _textColor = Color.White;

        private SpriteFont _font => Database.Fonts[FontNames.Luminari];
        private SpriteFont _smallFont => Database.Fonts[FontNames.LuminariSmall];

        private List<FadingText> _textLines;

        #region Screen Events
        public override void OnOpen()
        {
            _textLines = new List<FadingText>
            {
                new FadingText("Chapter 1", 1000, 1000, 3000, 0),
                new FadingText("On Unknown Shores", 1000, 1000, 3000, 500),
            };
        }
        #endregion

        #region Update Methods
        public override void Update(GameTime gameTime)
        {
            foreach (var line in _textLines)
            {
                line.Update(gameTime);
            }

            // The switch depends on the last list entry alone, so the order of the list, not the
            // timing values, decides which line ends the card.
            if (_textLines.Last().IsComplete)
            {
                ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Gameplay);
            }
        }
        #endregion

        #region Draw Methods
        /// <summary>
        /// Draw reads entries 0 and 1 directly, so OnOpen must have built at least two lines.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            var measurement = _font.MeasureString(_textLines[0].Text);
            // Centres the text horizontally: with a virtual width of 720 and text measuring 300, x
            // = 360 - 150 = 210.
            var x = (Globals.VirtualWidth / 2) - (measurement.X / 2f);
            var y = 320;

            _textLines[0].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);

            measurement = _smallFont.MeasureString(_textLines[1].Text);
            x = (Globals.VirtualWidth / 2) - (measurement.X / 2f);
            // The subtitle sits one _lineSpacing below the title, at y = 320 + 96 = 416, and is
            // measured again with the small font because its width differs.
            y += _lineSpacing;

            _textLines[1].Draw(SpriteBatch, _smallFont, new Vector2(x, y), _textColor);

            SpriteBatch.End();

            Flush(gameTime);
        }
        #endregion
    }
}
