/*
 * Draws each frame's own Texture scaled by Scale instead of a sprite sheet region. Timing, looping
 * and frame callbacks all come from the base Update.
 */
using ElysiumSkies.Common.Extensions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.Animation
{
	public class FrameAnimation : Animation
    {
        public float Scale { get; set; }

        public FrameAnimation()
        {
            Scale = 1;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsPlaying)
                return;

            var texture = CurrentFrame.Texture;

            // Position and size are truncated to whole pixels: a 33 px wide texture at Scale 0.5
            // gives a 16 px wide destination.
            var destination = new Rectangle(
                (int)Position.X, 
                (int)Position.Y, 
                (int)(texture.Width * Scale), 
                (int)(texture.Height * Scale)
            );

            spriteBatch.Draw(
                texture,
                destination,
                Color.White.WithOpacity(Opacity)
            );
        }

        /// <summary>
        /// Frames added this way keep Index at 0, so they only display correctly through this
        /// class's Draw, which reads Texture.
        /// </summary>
        public virtual void AddFrame(Texture2D texture, double ms)
        {
            var frame = new AnimationFrame() { Texture = texture, Length = ms };
            Frames.Add(frame);
        }

        public virtual void AddFrame(Texture2D texture, double ms, Action<Animation> onFrame)
        {
            var frame = new AnimationFrame() { Texture = texture, Length = ms, OnFrame = onFrame };
            Frames.Add(frame);
        }
    }
}
