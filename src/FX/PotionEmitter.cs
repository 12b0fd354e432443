/*
 * Emits circle particles that rise at 20 units per update along negative Y with a small random
 * sideways drift. Each is tinted with one of five red shades at a random opacity. Spawning,
 * stepping and removal come from the base ParticleEmitter.Update.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Common.FX
{
    class PotionEmitter : ParticleEmitter
    {
        public PotionEmitter() : base()
        {
            Textures = new List<Texture2D>() {
                Database.Textures[TextureNames.Circle],
            };

        }

        public override Particle GenerateNewParticle()
        {
            var texture = Textures[Random.Next(Textures.Count)];

            var position = Location;
            // Y is fixed at -20, the mirror of CureEmitter's +20, so these move upward on screen.
            var velocity = new Vector2(
                1f * (float)(Random.NextDouble() * 2 - 1),
                -20f);
            var angle = 0;
            var angularVelocity = 0.5f * (float)(Random.NextDouble() * 2 - 1);
            // Tint and opacity come from Globals.Random, while the emitter's own Random still
            // drives texture, motion, size and lifespan.
            var color = ColorExtensions.WithOpacity(
                    RandomExtensions.FromList<Color>(Globals.Random, new Color[]
                    {
                        Color.Red,
                        Color.DarkRed,
                        Color.Crimson,
                        Color.LightCoral,
                        Color.MediumVioletRed
                    }), RandomExtensions.NextFloat(Globals.Random));


            // Scale is 0 to 4 times the circle texture, and lifespan is 20 to 59 updates.
            float size = (float)Random.NextDouble() * 4;
            int lifeSpan = 20 + Random.Next(40);
            return new Particle(texture, position, velocity, angle, angularVelocity, color, size, lifeSpan);
        }
    }
}
