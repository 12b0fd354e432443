/*
 * Emits untinted fire particles from Location with a random velocity in [-1, 1) on both axes, so
 * they spread in every direction. Spawning, stepping and removal come from the base
 * ParticleEmitter.Update.
 */
using ElysiumSkies.Common.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Common.FX
{
    public class FlameEmitter : ParticleEmitter
    {
        public FlameEmitter() : base()
        {
            Textures = new List<Texture2D>() {
                Database.Textures[TextureNames.Fire]
            };

        }

        public override Particle GenerateNewParticle()
        {
            Texture2D texture = Textures[Random.Next(Textures.Count)];

            Vector2 position = Location;
            // Both axes are uniform in [-1, 1), so speed is at most about 1.41 units per update
            // along a diagonal.
            Vector2 velocity = new Vector2(
                1f * (float)(Random.NextDouble() * 2 - 1),
                1f * (float)(Random.NextDouble() * 2 - 1));
            float angle = 0;
            float angularVelocity = 0.1f * (float)(Random.NextDouble() * 2 - 1);
            // White draws the fire texture in its own colors.
            Color color = Color.White;
            // Scale is 0 to 4, and lifespan is 20 to 59 updates.
            float size = (float)Random.NextDouble() * 4;
            int lifeSpan = 20 + Random.Next(40);
            return new Particle(texture, position, velocity, angle, angularVelocity, color, size, lifeSpan);
        }
    }
}
