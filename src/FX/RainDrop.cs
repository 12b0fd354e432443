/*
 * Animates one rain streak that heads toward a point near mid-screen and respawns at a random spot
 * when it reaches a central box or leaves the screen. Reset sets the angle from the direction
 * between the spawn point and that center. Draw, not Update, moves the streak one unit along that
 * angle per frame. Reaching the box also shows a splash at a random point inside it for about a
 * second. Reset must run before the first Draw, because until then the length and angle are still
 * zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElysiumSkies.Common.Extensions;
using System;

namespace ElysiumSkies.Common.FX
{
    public class RainDrop
    {
        private Texture2D _texture;
        private Texture2D _splash;
        private float _distance;
        private Vector2 _startPosition;
        private bool _drawSplash;
        private Vector2 _splashPosition;
        private double _splashElapsed;
        private float _angle;
        private Rectangle _positionRect;
        private Color _splashColor;

        public Vector2 Position { get; set; }
        public float Length { get; set; }
        public Vector2 Center { get; set; }
        /// <summary>
        /// CenterDeadband is the top-left corner of the central box, and DeadbandBounds is the box
        /// itself.
        /// </summary>
        public Vector2 CenterDeadband { get; set; }
        public Rectangle DeadbandBounds { get; set; }
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }
        public int Deadband { get; set; }

        public RainDrop(Texture2D texture, Texture2D splashTexture, Vector2 position, int screenWidth, int screenHeight, int deadBand)
        {
            _texture = texture;
            _splash = splashTexture;
            _startPosition = position;
            Position = position;
            ScreenWidth = screenWidth;
            ScreenHeight = screenHeight;
            Deadband = deadBand;
            
            // The center is half the screen shifted by the player's size from Globals.
            Center = new Vector2(ScreenWidth / 2 + Globals.PlayerWidth, ScreenHeight / 2 + Globals.PlayerHeight);
            // deadBand divides the screen size, so it must be nonzero. For example, at 800x480
            // with deadBand 8 the half-extents are 100 and 60, which gives a 200x120 box.
            int centerDeadbandX = ScreenWidth / Deadband;
            int centerDeadbandY = ScreenHeight / Deadband;
            CenterDeadband = new Vector2(Center.X - centerDeadbandX, Center.Y - centerDeadbandY);
            DeadbandBounds = new Rectangle((int)(CenterDeadband.X), (int)(CenterDeadband.Y), centerDeadbandX * 2, centerDeadbandY * 2);
        }

        /// <summary>
        /// A reset with lineReset true moves the streak without starting a new splash, but it still
        /// picks a new splash point and color.
        /// </summary>
        public void Reset(bool lineReset = false)
        {
            
            var splashX = Globals.Random.Next(DeadbandBounds.Left, DeadbandBounds.Right);
            var splashY = Globals.Random.Next(DeadbandBounds.Top, DeadbandBounds.Bottom);
            _splashPosition = new Vector2(splashX, splashY);
            _splashColor = Color.White.WithOpacity(Globals.NextFloat(0.25f, 0.75f));

            Position = new Vector2(Globals.Random.Next(ScreenWidth), Globals.Random.Next(ScreenHeight));
            // Length is 2 to 7 segments, since the upper bound is exclusive.
            Length = Globals.Random.Next(2, 8);           
            var direction = Vector2.Normalize(Position - Center);
            // The angle is acos of the dot product with -X, which lies in [0, π]. For a drop left
            // of center, the direction is (-1, 0) and the angle is 0, so the drop moves right. For
            // a drop above center, the direction is (0, -1) and the angle is π/2, so it moves
            // down.
            _angle = (float)System.Math.Acos(Vector2.Dot(direction, -Vector2.UnitX));
            // Below the center, the angle is mirrored to 2π minus the value so that sin turns
            // negative and the drop moves up toward the center.
            if (Position.Y > Center.Y)
                _angle = MathHelper.TwoPi - _angle;
            if (!lineReset)
            {
                _drawSplash = true;
            }
        }

        public void Update(GameTime gameTime)
        {
            Rectangle positionRect = new Rectangle((int)Position.X, (int)Position.Y, 1, 1);
            // The box test comes before the edge tests, so only a drop that reaches the center
            // starts a splash, while one that leaves the screen respawns without one.
            if (positionRect.Intersects(DeadbandBounds))
                Reset();

            if (Position.X > ScreenWidth)
                Reset(true);
            if (Position.X < 0)
                Reset(true);
            if (Position.Y > ScreenHeight)
                Reset(true);
            if (Position.Y < 0)
                Reset(true);
            if (_drawSplash)
            {
                // The splash timer accumulates real milliseconds and hides the splash once it
                // passes 1000.
                _splashElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
                if (_splashElapsed > 1000)
                {
                    _drawSplash = false;
                    _splashElapsed = 0;
                }
            }

            // When it is not raining, drops are pushed 100 units per update toward the center and
            // shown without splashes, so they clear quickly.
            if (!Globals.IsRaining)
            {
                float x = (float)System.Math.Cos(_angle);
                float y = (float)System.Math.Sin(_angle);
                Position = Position + new Vector2(x * 100, y * 100);
                _drawSplash = false;
                _splashElapsed = 0;
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            int alpha = 128;
            // For example, with Length 4 each segment steps the opacity term by 32.
            float segmentsToOpacity = alpha / Length;
            for (int i = 0; i < Length; i++)
            {
                // Segment i has alpha 1 - (128 - 32i)/255 when Length is 4, so i=0 gives about
                // 0.50 and i=3 gives about 0.87.
                float currentOpacity = (alpha - (segmentsToOpacity * i)) / 255;
                Color color = new Color(0f, 148f / 255, 1f, 1 - currentOpacity);                
                // Each segment starts at Position and is i+1 pixels wide, so the layers overlap
                // most near the head of the streak.
                _positionRect = new Rectangle((int)Position.X, (int)Position.Y, i + 1, 1);
                spriteBatch.Draw(_texture, _positionRect, null, color, _angle, Vector2.Zero, SpriteEffects.None, 0);
            }
            if(_drawSplash)
            {
                spriteBatch.Draw(_splash, _splashPosition, _splashColor);
            }
            // Advancing here ties the fall speed to the draw rate, one unit per Draw call.
            float x1 = (float)System.Math.Cos(_angle);
            float y1 = (float)System.Math.Sin(_angle);
            Position = Position + new Vector2(x1, y1);
        }
    }
}
