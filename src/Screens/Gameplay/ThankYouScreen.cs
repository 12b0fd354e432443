/*
 * End-of-chapter screen. Two fading text lines play first, then a full-screen thank-you image
 * replaces them. Once the image has shown for 5 seconds, a left click or a touch anywhere returns
 * to the title screen. OnOpen must run before Update or Draw, because it creates the text list
 * they index, and it resets all state so the sequence replays on each open.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;

namespace ElysiumSkies.Common.Screens.Gameplay
{
    public class ThankYouScreen : Screen
    {
        public override string Name => ElysiumSkies.Screens.ScreenNames.ThankYou;

        /// <summary>
        /// Fonts and texture are looked up from the Database on every access rather than stored.
        /// </summary>
        SpriteFont _font => Data.Database.Fonts[FontNames.LuminariMedium];
        SpriteFont _smallFont => Data.Database.Fonts[FontNames.LuminariSmall];
        Texture2D _thankYou => Data.Database.Textures[TextureNames.ThankYou];
        /// <summary>
        /// Spacing unit: the second line is drawn two units, 192 px, below the first.
        /// </summary>
        int _lineSpacing = 96;
        Color _textColor = Color.White;
        List<FadingText> _textLines;
        bool _showThankYou;
        double _delta;
        public override void OnOpen()
        {
            _showThankYou = false;
            _delta = 0;
            _textLines = new List<FadingText>
            {
                new FadingText("Chapter 1 Complete", 1000, 1000, 3000, 0),
                new FadingText("To be continued...", 1000, 1000, 3000, 500),

            };

        }
        public override void Update(GameTime gameTime)
        {
            foreach (var line in _textLines)
            {
                line.Update(gameTime);
            }

            // Only the last line's completion is checked, and it switches the screen from text to
            // the image.
            if (_textLines.Last().IsComplete)
            {
                _showThankYou = true;
            }

            if (_showThankYou)
            {
                // Counts the milliseconds since the image appeared. The count is reset only when
                // the screen opens again, so input stays enabled once it is reached.
                _delta += gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            if (_showThankYou &&_delta >= 5000)
            {

                // The 9999 by 9999 rectangle from the origin covers the whole screen, so a
                // left-button release anywhere counts; touch uses the same area.
                if (Input.Mouse.IsReleased(MouseButtons.Left, new Rectangle(0, 0, 9999, 9999)))
                {
                    ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Title);
                }

                if (Input.Touch.IsPressed(new Rectangle(0,0, 9999, 9999)))
                {
                    ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Title);
                }
            }
        }
        public override void Draw(GameTime gameTime)
        {
            // Draws into this screen's RenderTarget over black, then calls Flush after the batch
            // ends.
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            {
                SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

                // The image and the text are never drawn together; once the image shows, the text
                // is no longer drawn.
                if (_showThankYou)
                {
                    SpriteBatch.Draw(_thankYou, Vector2.Zero, Color.White);
                }
                else
                {
                    // Each line is centered by starting half its measured width to the left of the
                    // middle of VirtualWidth.
                    var size = _font.MeasureString(_textLines[0].Text);
                    var x = Globals.VirtualWidth / 2 - size.X / 2;
                    var y = 320;

                    _textLines[0].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);

                    size = _smallFont.MeasureString(_textLines[1].Text);
                    x = Globals.VirtualWidth / 2 - size.X / 2;
                    y += (_lineSpacing * 2);

                    _textLines[1].Draw(SpriteBatch, _smallFont, new Vector2(x, y), _textColor);

                }


                SpriteBatch.End();

                Flush(gameTime);
            }
        }
    }
}
