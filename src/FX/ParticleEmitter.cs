/*
 * Keeps a list of particles spawned at Location and runs their lifecycle. Each Update adds ten
 * particles from GenerateNewParticle, steps every particle, then drops those whose LifeSpan has
 * reached zero. Subclasses override GenerateNewParticle to change textures, motion and color.
 * Textures must be set before the first Update, since generation indexes into it and the
 * parameterless constructor leaves it unset for subclasses to fill.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Common.FX
{
    public class ParticleEmitter
    {
        protected System.Random Random;
        public Vector2 Location { get; set; }
        protected List<Particle> Particles;
        protected List<Texture2D> Textures;

        public ParticleEmitter()
        {
            Particles = new List<Particle>();
            Random = new System.Random();
        }

        public ParticleEmitter(List<Texture2D> textures, Vector2 location)
        {
            Location = location;
            Textures = textures;
            Particles = new List<Particle>();
            Random = new System.Random();
        }

        /// <summary>
        /// The default recipe picks a random texture, a velocity in [-1, 1) per axis, an opaque
        /// random RGB color, a scale below 1 and a lifespan of 20 to 59.
        /// </summary>
        public virtual Particle GenerateNewParticle()
        {
            Texture2D texture = Textures[Random.Next(Textures.Count)];

            Vector2 position = Location;
            Vector2 velocity = new Vector2(
                1f * (float)(Random.NextDouble() * 2 - 1),
                1f * (float)(Random.NextDouble() * 2 - 1));
            float angle = 0;
            float angularVelocity = 0.1f * (float)(Random.NextDouble() * 2 - 1);
            Color color = new Color(
                (float)Random.NextDouble(),
                (float)Random.NextDouble(),
                (float)Random.NextDouble());
            float size = (float)Random.NextDouble() ;
            int lifeSpan = 20 + Random.Next(40);
            return new Particle(texture, position, velocity, angle, angularVelocity, color, size, lifeSpan);
        }

        public void Update()
        {
            // With ten spawned per call and lifespans averaging about 39.5, the list settles at
            // roughly 395 live particles.
            int total = 10;
            
            for (int i = 0; i < total; i++)
            {
                Particles.Add(GenerateNewParticle());
            }

            // New particles are stepped in the same call, so each moves once before it is first
            // drawn.
            for (int particle = 0; particle < Particles.Count; particle++)
            {
                var p = Particles[particle];
                p.Update();
                if (p.LifeSpan <= 0)
                {
                    Particles.RemoveAt(particle);
                    // Stepping back after RemoveAt stops the next particle, which has shifted into
                    // this slot, from being skipped.
                    particle--;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // This does not begin or end the batch, so the caller must have called Begin on
            // spriteBatch.
            foreach (Particle particle in Particles)
            {
                particle.Draw(spriteBatch);
            }
        }
    }
}
