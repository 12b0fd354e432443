/*
 * Counts frames per second in static state. Draw adds one for each rendered frame. Once a second
 * of game time has built up, Update copies the count into FramesPerSecond and starts a new count.
 */
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Utils
{
    public class FrameCounter
    {
        public static int FrameCount { get; set; }
        public static int FramesPerSecond { get; set; }
        public static int TilesDrawn { get; set; }

        private static double _elapsed;

        public static void Update(GameTime gameTime)
        {
            var delta = gameTime.ElapsedGameTime.TotalMilliseconds;
            _elapsed += delta;
            if (_elapsed >= 1000)
            {
                FramesPerSecond = FrameCount;
                FrameCount = 0;
                // Subtracting 1000 rather than zeroing keeps the overshoot: 1016 ms leaves 16 ms
                // toward the next second.
                _elapsed -= 1000;
            }
        }

        public static void Draw(GameTime gameTime)
        {
            FrameCount++;
        }
    }
}
