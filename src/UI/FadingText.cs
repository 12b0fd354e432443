/*
 * Steps a text label through a timed sequence: an optional delay, a fade in, a hold, then a fade
 * out. The phase is stored as a string, and Update drives it with elapsed milliseconds. Each phase
 * resets the elapsed counter when it ends, so every duration is measured from the start of its own
 * phase. Draw renders the text at the current opacity, IsComplete turns true once the fade out
 * ends, and Reset starts again from the fade in.
 */
using ElysiumSkies.Common.Extensions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.UI
{
    public class FadingText
    {
        public double FadeInTime { get; set; }
        public double OnScreenTime { get; set; }
        public double FadeOutTime { get; set; }
        public double StartDelay { get; set; }
        public string Text { get; set; }
        public bool IsComplete { get; set; }


        double _elapsed;
        float _opacity;
        string _state;

        public double Elapsed
        {
            get { return _elapsed; }
        }

        public string State
        {
            get { return _state; }
        }

        public FadingText(string text, double fadeIn, double fadeOut, double onScreen, double startDelay = 0)
        {
            Text = text;
            FadeInTime = fadeIn;
            FadeOutTime = fadeOut;
            StartDelay = startDelay;
            OnScreenTime = onScreen;
            _opacity = 0.0f;
            _state = "FadeIn";
            IsComplete = false;

            // A positive delay starts in the Delay state. All durations, including this one, are
            // in milliseconds, because Update adds TotalMilliseconds.
            if (startDelay > 0)
                _state = "Delay";
        }

        public void Update(GameTime gameTime)
        {
            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            if (_state == "Delay")
            {
                if (_elapsed >= StartDelay)
                {
                    // Elapsed restarts at 0 when a phase ends, dropping any time past the
                    // boundary.
                    _elapsed = 0;
                    _state = "FadeIn";
                }
            }
            else if (_state == "FadeIn")
            {
                // Opacity is elapsed time over duration, so with a FadeInTime of 500, opacity is
                // 0.5 after 250 ms. A FadeInTime of 0 ends this phase on the first Update.
                _opacity = MathHelper.Lerp(0f, 1f, (float)(_elapsed / FadeInTime));

                if (_elapsed >= FadeInTime)
                {
                    _elapsed = 0;
                    _state = "OnScreen";
                }
            }
            else if (_state == "OnScreen")
            {
                _opacity = 1.0f;

                if (_elapsed >= OnScreenTime)
                {
                    _elapsed = 0;
                    _state = "FadeOut";
                }
            }
            else if (_state == "FadeOut")
            {
                _opacity = MathHelper.Lerp(1f, 0f, (float)(_elapsed / FadeOutTime));

                // Complete is handled by no branch, so later Updates only grow _elapsed and
                // opacity stays at its last faded value.
                if (_elapsed >= FadeOutTime)
                {
                    _state = "Complete";
                    IsComplete = true;
                }
            }
        }

        public void Reset()
        {
            // Reset goes straight to FadeIn, so StartDelay is not applied again.
            _elapsed = 0;
            _opacity = 0.0f;
            _state = "FadeIn";
            IsComplete = false;
        }

        public void Draw(SpriteBatch spriteBatch, SpriteFont font, Vector2 position, Color color)
        {
            spriteBatch.DrawString(font, Text, position, color.WithOpacity(_opacity));
        }

    }
}
