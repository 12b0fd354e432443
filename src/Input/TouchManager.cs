/*
 * Reads the touch panel once per Update and answers press, release and hold questions from the
 * first touch in the collection. Reported positions are shifted upward by an offset that grows
 * with the touch's height on screen, and the bounded tests hit-test that shifted point. Update
 * must run each frame before any query, since every query reads the stored snapshot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using System.Linq;

namespace ElysiumSkies.Common.Input
{
    public class TouchManager
    {
        private TouchCollection _touches;

        public TouchManager()
        {
        }

        public Vector2 Position
        {
            get
            {
                if (_touches.Count == 0)
                {
                    // (-1, -1) stands for no touch, because it lies off screen.
                    return new Vector2(-1, -1);
                }
                var touch = _touches.First();
                return touch.Position + TouchOffset;
            }
        }

        public Vector2 TouchOffset
        {
            get
            {
                if (_touches.Count == 0)
                {
                    return Vector2.Zero;
                }
                var touch = _touches.First();
                // The offset is -192 times the touch's Y as a fraction of
                // Globals.ResolutionHeight. For example, Y 240 of 480 gives 0.5 and an offset of
                // (0, -96), and a touch at the top gets no offset.
                var yPos = touch.Position.Y / Globals.ResolutionHeight;
                return new Vector2(0, -(192f * yPos));
            }
        }

        public void Update(GameTime gameTime)
        {
            // This replaces the snapshot each frame, so each state seen refers to the latest read.
            _touches = TouchPanel.GetState();
        }

        public bool IsPressed(Rectangle bounds)
        {
            if (_touches.Count == 0)
            {
                return false;
            }
            // Only the first touch in the collection is examined.
            var firstTouch = _touches.First();
            var pressed = firstTouch.State == TouchLocationState.Pressed;
            if (pressed)
            {
                // This 1x1 rectangle uses the same offset point that Position reports.
                var touchArea = new Rectangle((int)(firstTouch.Position.X + TouchOffset.X), (int)(firstTouch.Position.Y + TouchOffset.Y), 1, 1);
                return bounds.Intersects(touchArea);
            }

            return false;
        }

        public bool IsPressed()
        {
            if (_touches.Count == 0)
            {
                return false;
            }
            var firstTouch = _touches.First();
            return firstTouch.State == TouchLocationState.Pressed;
        }

        public bool IsReleased(Rectangle bounds)
        {
            if (_touches.Count == 0)
            {
                return false;
            }
            var firstTouch = _touches.First();
            // Release is judged on the frame the touch reports Released, at its offset position.
            var released = firstTouch.State == TouchLocationState.Released;
            if (released)
            {
                var touchArea = new Rectangle((int)(firstTouch.Position.X + TouchOffset.X), (int)(firstTouch.Position.Y + TouchOffset.Y), 1, 1);
                return bounds.Intersects(touchArea);
            }

            return false;
        }

        public bool IsReleased()
        {
            if (_touches.Count == 0)
            {
                return false;
            }
            var firstTouch = _touches.First();
            return firstTouch.State == TouchLocationState.Released;
        }

        public bool IsHeld(Rectangle bounds)
        {
            if (_touches.Count == 0)
            {
                return false;
            }
            var firstTouch = _touches.First();
            // A hold needs a previous location in the Moved state, so a touch with no previous
            // location or a different prior state is not held yet.
            if (!firstTouch.TryGetPreviousLocation(out var previous) || previous.State != TouchLocationState.Moved)
            {
                return false;
            }

            // A touch that lifts this frame is no longer held, even when its previous state was
            // Moved.
            if (firstTouch.State != TouchLocationState.Released)
            {
                // Like the press and release tests, this uses the offset position.
                var touchArea = new Rectangle((int)(firstTouch.Position.X + TouchOffset.X), (int)(firstTouch.Position.Y + TouchOffset.Y), 1, 1);
                return bounds.Intersects(touchArea);
            }

            return false;
        }

        public bool IsHeld()
        {
            if (_touches.Count == 0)
            {
                return false;
            }
            var firstTouch = _touches.First();
            if (!firstTouch.TryGetPreviousLocation(out var previous) || previous.State != TouchLocationState.Moved)
            {
                return false;
            }
            
            // The same rule as the bounded hold applies, without the position test.
            return !(firstTouch.State == TouchLocationState.Released);
        }
    }
}
