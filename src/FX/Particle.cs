/*
 * Holds one moving, rotating sprite and advances it one fixed step per Update with no time
 * scaling, so its speeds are per frame. Draw renders the texture at Size times its own dimensions,
 * rotated by Angle about its center.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.FX
{    
    public class Particle
    {
        public Texture2D Texture { get; set; }
        public Vector2 Position { get; set; }
        public Vector2 Velocity { get; set; }
        public float Angle { get; set; }
        public float AngularVelocity { get; set; }
        public Color Color { get; set; }
        public float Size { get; set; }
        public int LifeSpan { get; set; }
        /// <summary>
        /// An optional hook that runs after each movement step and may change the particle; when it
        /// is null, nothing runs.
        /// </summary>
        public Action<Particle> OnUpdate { get; set; }

        public Particle(Texture2D texture, Vector2 position, Vector2 velocity, float angle, float angularVelocity, Color color, float size, int lifeSpan)
        {
            this.Texture = texture;
            this.Position = position;
            this.Velocity = velocity;
            this.Angle = angle;
            this.AngularVelocity = angularVelocity;
            this.Color = color;
            this.Size = size;
            this.LifeSpan = lifeSpan;
        }

        public void Update()
        {
            // LifeSpan drops before the move, and the emitter removes the particle once the value
            // reaches zero or below.
            LifeSpan--;

            Position += Velocity;
            Angle += AngularVelocity;
            OnUpdate?.Invoke(this);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The destination rectangle, scaled by Size.
            Rectangle destinationRectangle = new Rectangle((int)Position.X, (int)Position.Y, (int)(Texture.Width * Size), (int)(Texture.Height * Size));
            // The source is the whole texture.
            Rectangle dimensions = new Rectangle(0, 0, Texture.Width, Texture.Height);
            // The origin is the texture center in source pixels, so Position marks where the
            // center lands and rotation turns about it.
            Vector2 origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);

            spriteBatch.Draw(Texture, destinationRectangle, dimensions, Color, Angle, origin, SpriteEffects.None, 0);
        }
    }
}
