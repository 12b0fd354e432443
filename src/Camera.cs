/*
 * Keeps a 2D view's position, rotation and zoom and turns them into transform matrices; Move keeps
 * the position at zero or above on both axes, and the Zoom setter keeps the scale at 0.1 or more.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common
{
    public class Camera
    {
        private float _zoom;
        public int Width { get; set; }
        public int Height { get; set; }
        public int TilesPerRow { get; set; }
        public int TilesPerColumn { get; set; }
        public Vector2 Position { get; set; }
        public float Rotation { get; set; }

        /// <summary>
        /// Shifts Position to the origin, rotates, scales, then moves by half the size, so Position
        /// lands at the centre: with rotation 0, Position (100,50), Zoom 2 and size 800x600, the
        /// point (110,50) maps to (420,300).
        /// </summary>
        public Matrix TransformMatrix =>
            Matrix.CreateTranslation(new Vector3(-Position.X, -Position.Y, 0)) *
            Matrix.CreateRotationZ(Rotation) *
            Matrix.CreateScale(new Vector3(Zoom, Zoom, 1)) *
            Matrix.CreateTranslation(new Vector3(Width * 0.5f, Height * 0.5f, 0));

        /// <summary>
        /// Uses the same chain with a zero final shift, so Position maps to the top-left corner
        /// instead of the centre.
        /// </summary>
        public Matrix BackgroundTransformMatrix =>
            Matrix.CreateTranslation(new Vector3(-Position.X, -Position.Y, 0)) *
            Matrix.CreateRotationZ(Rotation) *
            Matrix.CreateScale(new Vector3(Zoom, Zoom, 1)) *
            Matrix.CreateTranslation(new Vector3(0, 0, 0));

        public float Zoom
        {
            get => _zoom;
            set
            {
                _zoom = value;
                if (_zoom < 0.1f)
                {
                    _zoom = 0.1f;
                }
            }
        }

        public int X => (int)Position.X;
        public int Y => (int)Position.Y;

        public Rectangle Bounds
        {
            get
            {
                return new Rectangle(X, Y, Width, Height);
            }
        }

        public Camera(int width, int height)
        {
            Width = width;
            Height = height;

            _zoom = 1f;
        }

        /// <summary>
        /// Clamps each axis at zero after adding, with no upper limit, so from (5,5) a move of
        /// (-10,3) gives (0,8).
        /// </summary>
        public void Move(Vector2 amount)
        {
            Position += amount;

            if (Position.X < 0)
            {
                Position = new Vector2(0, Position.Y);
            }

            if (Position.Y < 0)
            {
                Position = new Vector2(Position.X, 0);
            }
        }

        public void Move(int x, int y)
        {
            Move(new Vector2(x, y));
        }

        public void Rotate(float value)
        {
            Rotation += value;
        }
    }
}
