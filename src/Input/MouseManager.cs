/*
 * Tracks the mouse by keeping this frame's and last frame's MouseState and answers edge questions
 * from the pair. A press means the button is down now and was up before, a release is the reverse,
 * and a hold means the button is down in both. Update must run exactly once per frame before any
 * query, because a second call in the same frame makes the two snapshots equal and hides every
 * edge. The bounded queries also require the cursor's current position to lie inside the given
 * rectangle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ElysiumSkies.Common.Input
{
    public class MouseManager
    {
        /// <summary>
        /// Both snapshots start as default MouseState, whose buttons read as released.
        /// </summary>
        private MouseState _current, _previous;

        public int X => _current.X;
        public int Y => _current.Y;

        public Vector2 Position => new Vector2(X, Y);

        /// <summary>
        /// Shifting current into previous before reading the new state is what makes the edge
        /// comparisons work.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            _previous = _current;
            _current = Mouse.GetState();
        }

        /// <summary>
        /// A press counts only on the first frame the button is down, and only if the cursor is
        /// inside bounds on that frame.
        /// </summary>
        public bool IsPressed(MouseButtons button, Rectangle bounds)
        {
            var pressed = false;
            switch (button)
            {
                case MouseButtons.Left:
                    pressed = _current.LeftButton == ButtonState.Pressed && _previous.LeftButton == ButtonState.Released;
                    break;
                case MouseButtons.Middle:
                    pressed = _current.MiddleButton == ButtonState.Pressed && _previous.MiddleButton == ButtonState.Released;
                    break;
                case MouseButtons.Right:
                    pressed = _current.RightButton == ButtonState.Pressed && _previous.RightButton == ButtonState.Released;
                    break;
                // Any other MouseButtons value leaves pressed false, so the method returns false.
                default:
                    break;
            }
            if (!pressed)
            {
                return false;
            }
            
            // A 1x1 rectangle at the cursor turns the point test into Rectangle.Intersects. For
            // example, a cursor at (10,10) hits bounds (0,0,11,11) but misses (0,0,10,10), whose
            // right and bottom edges are exclusive.
            var mouseArea = new Rectangle(_current.Position.X, _current.Position.Y, 1, 1);
            return mouseArea.Intersects(bounds);
        }

        /// <summary>
        /// This ignores position and returns true when any of the three buttons went down this
        /// frame.
        /// </summary>
        public bool IsPressed()
        {
            if (_current.LeftButton == ButtonState.Pressed && _previous.LeftButton == ButtonState.Released) return true;
            if (_current.MiddleButton == ButtonState.Pressed && _previous.MiddleButton == ButtonState.Released) return true;
            if (_current.RightButton == ButtonState.Pressed && _previous.RightButton == ButtonState.Released) return true;

            return false;
        }

        /// <summary>
        /// The position tested is where the cursor is when the button comes up, not where the press
        /// began.
        /// </summary>
        public bool IsReleased(MouseButtons button, Rectangle bounds)
        {
            var released = false;
            switch (button)
            {
                case MouseButtons.Left:
                    released = _current.LeftButton == ButtonState.Released && _previous.LeftButton == ButtonState.Pressed;
                    break;
                case MouseButtons.Middle:
                    released = _current.MiddleButton == ButtonState.Released && _previous.MiddleButton == ButtonState.Pressed;
                    break;
                case MouseButtons.Right:
                    released = _current.RightButton == ButtonState.Released && _previous.RightButton == ButtonState.Pressed;
                    break;
                default:
                    break;
            }
            if (!released)
            {
                return false;
            }

            var mouseArea = new Rectangle(_current.Position.X, _current.Position.Y, 1, 1);
            return mouseArea.Intersects(bounds);
        }

        /// <summary>
        /// Held is true on each later frame the button stays down, so the frame of the press itself
        /// reports pressed and not held.
        /// </summary>
        public bool IsHeld(MouseButtons button, Rectangle bounds)
        {
            var held = false;
            switch (button)
            {
                case MouseButtons.Left:
                    held = _current.LeftButton == ButtonState.Pressed && _previous.LeftButton == ButtonState.Pressed;
                    break;
                case MouseButtons.Middle:
                    held = _current.MiddleButton == ButtonState.Pressed && _previous.MiddleButton == ButtonState.Pressed;
                    break;
                case MouseButtons.Right:
                    held = _current.RightButton == ButtonState.Pressed && _previous.RightButton == ButtonState.Pressed;
                    break;
                default:
                    break;
            }
            if (!held)
            {
                return false;
            }

            var mouseArea = new Rectangle(_current.Position.X, _current.Position.Y, 1, 1);
            return mouseArea.Intersects(bounds);
        }
    }
}
