/*
 * Plays the intro story: a background, a logo that fades in, and twelve red FadingText lines, with
 * music started on open, then a one-second fade before the thank-you screen. OnOpen resets the
 * timer, opacities and state, so reopening starts from the beginning. Update runs a string-named
 * state machine on one shared millisecond counter, and each state change sets that counter back to
 * zero. Draw reads the opacities that Update leaves and lays the lines out in three rows.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace ElysiumSkies.Common.Screens.Gameplay
{
    public class IntroScreen : Screen
    {
        public override string Name => ElysiumSkies.Screens.ScreenNames.Intro;

        private Texture2D _background => Database.Textures[TextureNames.IntroScreen];
        private Texture2D _logo => Database.Textures[TextureNames.Logo];
        private Color _textColor = Color.Red;

        private SpriteFont _font => Database.Fonts[FontNames.LuminariSmall];
        private SpriteFont _smallFont => Database.Fonts[FontNames.UserInterfaceFontSmall];

        private int _lineSpacing = 64;

        /// <summary>
        /// _elapsed counts milliseconds since the current state began; _opacity fades the
        /// background and _logoOpacity fades the logo.
        /// </summary>
        private double _elapsed;
        private float _opacity = 1f;
        private float _logoOpacity;

        private string _state = "Normal";

        private List<FadingText> _textLines;

        #region Screen Events

        public override void OnOpen()
        {
            _elapsed = 0;
            _opacity = 1f;
            _logoOpacity = 0f;
            _state = "Normal";
            Database.AudioManager.PlaySong(SongNames.Music.ChapterOneComplete, true);

            // Any gender value other than Male gives "she".
            var pronoun = Globals.PlayerGender == Common.Data.Objects.Gender.Male ? "he" : "she";

            // Lines come in groups of three, one per screen row; the empty entry at index 5 fills
            // out the second group so that Draw can place entry i on row i mod 3.
            _textLines = new List<FadingText>
            {
                new FadingText("Our hero sets out on a", 1000, 1000, 3000, 0),
                new FadingText("journey to return to their", 1000, 1000, 3000, 500),
                new FadingText("betrothed.", 1000, 1000, 3000, 1000),
                new FadingText($"Will {pronoun} find a", 1000, 1000, 3000, 7000),
                new FadingText("ship in Ithara?", 1000, 1000, 3000, 7500),
                new FadingText("", 1000, 1000, 3000, 8000),
                new FadingText("And what is ravaging", 1000, 1000, 3000, 14000),
                new FadingText("the lands making them", 1000, 1000, 3000, 14500),
                new FadingText("so dangerous?", 1000, 1000, 3000, 15000),
                new FadingText("Only the Winds know", 1000, 1000, 3000, 21000),
                new FadingText("what hardships lie " , 1000, 1000, 3000, 21500),
                new FadingText("ahead.", 1000, 1000, 3000, 22000),
            };

            base.OnOpen();
        }

        #endregion

        #region Update Methods
        public override void Update(GameTime gameTime)
        {
            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            // In Delay only the counter advances; after 8000 ms the state returns to Normal with
            // the counter cleared.
            if (_state == "Delay")
            {
                if (_elapsed >= 8000)
                {
                    _elapsed = 0;
                    _state = "Normal";
                }
            }
            else if (_state == "Normal")
            {
                // The logo fades in over the first 3000 ms of Normal; for example, at 1500 ms the
                // amount is 1500 / 3000 = 0.5.
                _logoOpacity = MathHelper.Lerp(0, 1, (float)_elapsed / 3000);

                foreach (var line in _textLines)
                {
                    line.Update(gameTime);
                }

                // After 29000 ms of Normal the counter restarts, so the fade-out below measures
                // from zero.
                if (_elapsed >= 29000)
                {
                    _state = "FadeOut";
                    _elapsed = 0;
                }
            }
            else if (_state == "FadeOut")
            {
                // The fade-out runs over 1000 ms, and the screen changes once it is over.
                _opacity = MathHelper.Lerp(1, 0, (float)(_elapsed / 1000));

                // The logo follows the background's opacity so both fade together; at 250 ms both
                // are 1 - 0.25 = 0.75.
                _logoOpacity = _opacity;
            }

            // The last line completes around 27000 ms, and the switch waits for the fade-out.
            if (_textLines.Last().IsComplete && _state == "FadeOut" && _elapsed >= 1000)
            {
                ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.ThankYou);
            }
        }
        #endregion

        #region Draw Methods        
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // The background is drawn before the logo and the text, so both appear over it.
            SpriteBatch.Draw(_background, Vector2.Zero, Color.White.WithOpacity(_opacity));

            SpriteBatch.Draw(_logo, new Vector2(160, 24), Color.White.WithOpacity(_logoOpacity));

            // Rows start 240 pixels above the bottom of the virtual screen and 64 pixels from the
            // left, and they are _lineSpacing (64) apart.
            var x = 64;
            var y = Globals.VirtualHeight - 240;

            // Entries 0, 3, 6 and 9 all share the first row's position and are drawn every frame;
            // the rows below follow the same pattern.
            _textLines[0].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);
            _textLines[3].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);
            _textLines[6].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);
            _textLines[9].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);

            y += _lineSpacing;

            _textLines[1].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);
            _textLines[4].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);
            _textLines[7].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);
            _textLines[10].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);

            y += _lineSpacing;

            _textLines[2].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);
            _textLines[5].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);
            _textLines[8].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);
            _textLines[11].Draw(SpriteBatch, _font, new Vector2(x, y), _textColor);

            SpriteBatch.End();

            Flush(gameTime);
        }
        #endregion
    }
}
