/*
 * Scatters five looping sparkles along a horizontal strip that starts at Position and is _maxWidth
 * pixels wide, and fades each one with its own TimedValue. Update advances every opacity value,
 * then copies each into the sparkle at the same list position before updating that sparkle. Draw
 * draws the sparkles. Neither override checks the base IsPlaying flag. The parameterless
 * constructor leaves both lists empty, so it updates and draws nothing.
 */
using ElysiumSkies.Common.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Animation
{
	public class SparkleAnimation : Animation
    {
        private List<FrameAnimation> _sparkles = new List<FrameAnimation>();
        private List<TimedValue> _sparkleOpacitys = new List<TimedValue>();
        private int _maxWidth;

        public SparkleAnimation()
        {

        }

        public SparkleAnimation(Vector2 position, int maxWidth)
        {
            Position = position;
            _maxWidth = maxWidth;

            // Each of the five sparkles gets the same 15 frames of 100 ms, so one cycle lasts 1.5
            // s.
            for (int i = 0; i < 5; i++)
            {
                var sparkle = new FrameAnimation();
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle001], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle002], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle003], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle004], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle005], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle006], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle007], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle008], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle009], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle010], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle011], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle012], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle013], 100);
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle014], 100);
                // On entering the last frame, the sparkle jumps to a new x within the strip with y
                // unchanged, so each cycle shows it somewhere else. The lambda reads this
                // container's Position at call time, so moving the container moves where sparkles
                // reappear.
                sparkle.AddFrame(Database.Textures[TextureNames.Sparkle015], 100, (animation) =>
                {
                    animation.Position = Position + new Vector2(Globals.Random.Next(0, _maxWidth), 0);
                });
                sparkle.IsLooping = true;
                sparkle.Scale = 0.5f;
                // A random start frame staggers the sparkles so they do not blink in step. Elapsed
                // still starts at 0 for each.
                sparkle.CurrentFrameIndex = Globals.Random.Next(0, sparkle.Frames.Count);
                sparkle.Play();

                sparkle.Position = Position + new Vector2(Globals.Random.Next(0, _maxWidth), 0);
                _sparkles.Add(sparkle);

                // One TimedValue per sparkle, added in the same order as _sparkles; Update relies
                // on that pairing.
                _sparkleOpacitys.Add(new TimedValue(1, .25f, 1500));
            }
        }

        public override void Update(GameTime gameTime)
        {
            foreach (var value in _sparkleOpacitys)
            {
                value.Update(gameTime);
            }

            // i walks _sparkleOpacitys in step with _sparkles, so both lists must stay the same
            // length and order.
            var i = 0;

            foreach (var sparkle in _sparkles)
            {
                var opacity = _sparkleOpacitys[i++].Value;
                sparkle.Opacity = opacity;

                sparkle.Update(gameTime);
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            foreach (var sparkle in _sparkles)
            {
                sparkle.Draw(gameTime, spriteBatch);
            }
        }
    }
}
