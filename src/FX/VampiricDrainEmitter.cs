/*
 * Particle emitter for a red drain effect. Each particle starts at Location with a slight random
 * sideways drift and a fast upward velocity, and gets a random red shade, opacity, size and
 * lifetime. Its update hook pulls X toward the column from 382 to 386 and ends the particle once
 * it rises to y 416 or above.
 */
using Microsoft.Xna.Framework;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common;
using ElysiumSkies.Common.Extensions;

namespace ElysiumSkies.Common.FX
{
	public class VampiricDrainEmitter : ParticleEmitter
	{
		public VampiricDrainEmitter()
		{
			Textures = new System.Collections.Generic.List<Microsoft.Xna.Framework.Graphics.Texture2D>()
			{
                Database.Textures[TextureNames.Circle]
            };
		}

		public override Particle GenerateNewParticle()
		{
			var texture = Textures[Random.Next(Textures.Count)];
            var position = Location;
            // X speed is in [-1, 1); a Y of -20 moves it up the screen.
            var velocity = new Vector2(1f * (float)(Random.NextDouble() * 2 - 1), -20f);
			var angle = 0;
            float angularVelocity = 0f;
			var colors = new[] { Color.Red, Color.Crimson, Color.DarkRed, Color.IndianRed, Color.OrangeRed };
            var color = Globals.Random.FromList(colors).WithOpacity(Globals.Random.NextFloat(0.25f, 0.8f));
			float size = Random.NextFloat(0.25f, 2.1f);
			// Lifetime is 20 to 59.
			int ttl = 20 + Random.Next(40);

			return new Particle(texture, position, velocity, angle, angularVelocity, color, size, ttl)
			{
				OnUpdate = (p) =>
				{
                    // Inside the column X stays unchanged; outside it closes a quarter of the gap
                    // per update, e.g. X 302 is 80 px short and moves to 322.
                    if (p.Position.X >= 382 && p.Position.X <= 386)
                    {
                        p.Position = new Vector2(p.Position.X, p.Position.Y);
                    }
                    else if (p.Position.X < 382)
                    {
                        p.Position = new Vector2(p.Position.X + ((382 - p.Position.X) * 0.25f), p.Position.Y);
                    }
                    else if (p.Position.X > 386)
                    {
                        p.Position = new Vector2(p.Position.X - ((p.Position.X - 386) * 0.25f), p.Position.Y);
                    }

                    // Any particle spawned at or above y 416 dies on its first update.
                    if (p.Position.Y <= 416)
                    {
                        p.LifeSpan = 0;
                    }
				}
			};
		}
	}
}
