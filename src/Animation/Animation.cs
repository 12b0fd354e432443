/*
 * Plays a sequence of frames from a sprite sheet and advances them using accumulated game time.
 * Update moves the frame index and runs the callback of each frame it enters. Draw renders the
 * current frame's sheet region at Position with Opacity. Update and Draw do nothing until Play
 * sets IsPlaying. A looping animation wraps to the first frame, while a non-looping one returns to
 * frame 0 and stops after its last frame.
 */
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Sprites;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Animation
{
	public class Animation
    {
        public SpriteSheet SpriteSheet { get; set; }
        public virtual string Name { get; set; }
        public double Elapsed { get; set; }
        public bool IsPlaying { get; set; }
        public List<AnimationFrame> Frames { get; set; }
        public int CurrentFrameIndex { get; set; }
        /// <summary>
        /// Indexes Frames directly, so it throws when no frame has been added; Update and Draw both
        /// read it.
        /// </summary>
        public AnimationFrame CurrentFrame { get { return Frames[CurrentFrameIndex]; } }
        public bool IsLooping { get; set; }
        public Vector2 Position { get; set; }
        public float Opacity { get; set; }

        public Animation()
        {
            Frames = new List<AnimationFrame>();
            Position = Vector2.Zero;
            Opacity = 1;
        }

        public virtual void Load()
        {
        }

        public virtual void Play()
        {
            IsPlaying = true;
        }

        public virtual void Update(GameTime gameTime)
        {
            if (!IsPlaying)
                return;

            // Elapsed is in milliseconds and is compared against the current frame's Length.
            Elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            // At most one frame advances per Update. Because Elapsed is set to 0 rather than
            // reduced by Length, overshoot is dropped: a 100 ms frame with 16.7 ms ticks shows for
            // 7 ticks, 116.9 ms.
            if (Elapsed >= CurrentFrame.Length)
            {
                CurrentFrameIndex++;

                // Call the onframe before we do any loop stuff. This lets an 
                // animation check to see if it needs to go onto the next frame
                // by looking ahead... I guess this is a hack, but it works!
                if (CurrentFrameIndex < Frames.Count)
                    CurrentFrame.OnFrame?.Invoke(this);

                Elapsed = 0;

                if (IsLooping)
                {
                    if (CurrentFrameIndex >= Frames.Count)
                        CurrentFrameIndex = 0;
                }
                else
                {
                    if (CurrentFrameIndex >= Frames.Count)
                    {
                        // Resetting to frame 0 before stopping means a later Play starts again
                        // from the first frame.
                        CurrentFrameIndex = 0;
                        IsPlaying = false;
                    }
                }
            }
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsPlaying)
                return;

            spriteBatch.Draw(
                SpriteSheet.Texture,
                Position,
                SpriteSheet[CurrentFrame.Index],
                Color.White.WithOpacity(Opacity)
            );
        }

        /// <summary>
        /// Leaves IsPlaying untouched, so a playing animation keeps running from frame 0.
        /// </summary>
        public virtual void Reset()
        {
            Elapsed = 0;
            CurrentFrameIndex = 0;
        }

        public virtual void Stop()
        {
            IsPlaying = false;
        }

        public virtual void AddFrame(int index, int ms)
        {
            var frame = new AnimationFrame() { Index = index, Length = ms };
            Frames.Add(frame);
        }

        public virtual void AddFrame(int index, int ms, Action onFrame)
        {
            // Wraps the parameterless action so every frame stores the same Action<Animation>
            // shape.
            var frame = new AnimationFrame() { Index = index, Length = ms, OnFrame = (animation) => { onFrame(); } };
            Frames.Add(frame);
        }

        public virtual void AddFrame(int index, int ms, Action<Animation> onFrame)
        {
            var frame = new AnimationFrame() { Index = index, Length = ms, OnFrame = onFrame };
            Frames.Add(frame);
        }
    }

    /// <summary>
    /// Index selects a sprite sheet region for the base Draw, and Texture is what FrameAnimation
    /// draws. Length is the frame's duration in milliseconds.
    /// </summary>
    public class AnimationFrame
    {
        public int Index { get; set; }
        public Action<Animation> OnFrame { get; set; }
        public Texture2D Texture { get; set; }
        public double Length { get; set; }
    }
}
