/*
 * Emits circle, diamond and star particles that fall down the screen at 20 units per update with a
 * slight sideways jitter. Each is tinted with one of five blue shades at a random opacity. The
 * base ParticleEmitter.Update spawns ten of these per call and removes them when their lifespan
 * runs out.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Common.FX
{
    public class CureEmitter : ParticleEmitter
    {
        public CureEmitter() : base()
        {
            Textures = new List<Texture2D>() {
                Database.Textures[TextureNames.Circle],
                Database.Textures[TextureNames.Diamond],
                Database.Textures[TextureNames.Star],
            };

        }

        public override Particle GenerateNewParticle()
        {
            var texture = Textures[Random.Next(Textures.Count)];

            var position = Location;
            // X is uniform in [-1, 1), and Y is fixed at +20, which is downward in screen
            // coordinates.
            var velocity = new Vector2(
                1f * (float)(Random.NextDouble() * 2 - 1),
                20f);
            var angle = 0;
            var angularVelocity = 0.5f* (float)(Random.NextDouble() * 2 - 1);
            // Tint and opacity come from Globals.Random, while the emitter's own Random still
            // drives texture, motion, size and lifespan.
            var color = ColorExtensions.WithOpacity(
                    RandomExtensions.FromList<Color>(Globals.Random, new Color[]
                    {
                        Color.Blue,
                        Color.LightBlue,
                        Color.CadetBlue,
                        Color.AliceBlue,
                        Color.CornflowerBlue
                    }), RandomExtensions.NextFloat(Globals.Random));


            // Scale is 0 to 4 times the texture, and lifespan is 20 to 59 updates because
            // Random.Next(40) yields 0 to 39.
            float size = (float)Random.NextDouble() * 4;
            int lifeSpan = 20 + Random.Next(40);
            return new Particle(texture, position, velocity, angle, angularVelocity, color, size, lifeSpan);
        }
    }
}
