/*
 * A placed light that draws a shared mask texture, tinted by Color, with a flickering opacity.
 * Update eases the intensity from the last value toward a random target between 0.8 and 1 over 0.3
 * seconds, then picks a new target, and Draw uses that intensity as opacity. The light named
 * PlayerLight is drawn at its raw position and only when the player holds an item named Torch.
 * Other lights are shifted by the current map's tile offset converted to pixels.
 */
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Lights;
using ElysiumSkies.Common.Time;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace ElysiumSkies.Common.Lights
{
	public class Light : MapObject
	{
		private double _delta;

		public Color Color { get; set; }

		public string LightType { get; set; }

		public int Width { get; set; }

		public int Height { get; set; }

		public Texture2D Texture
		{
			get
			{
				return Database.Textures[TextureNames.LightMask];
			}
		}

		private float _minIntensity = 0.8f;

		private float _maxIntensity = 1f;

		private float _accelerateTime = 0.3f;

		private float _targetIntensity = 1f;

		private float _lastIntensity = 1f;

		private double _tolerance = 0.0001;

		private float _intensity = 1f;

		public Light()
		{
			Width = 256;
			Height = 256;
		}

		public void Update(GameTime gameTime)
		{
			_delta += gameTime.ElapsedGameTime.TotalSeconds;
			// The lerp factor is elapsed time over 0.3 s, clamped to 0..1. For example, 0.15 s
			// into a ramp from 1.0 toward 0.8 gives 0.9.
			_intensity = MathHelper.Lerp(_lastIntensity, _targetIntensity, MathHelper.Clamp((float)_delta / _accelerateTime, 0f, 1f));
			// Once the factor reaches 1, the intensity equals the target within tolerance, so a
			// new target is chosen at most about 0.3 s after the last one and the ramp restarts
			// from there.
			if (System.Math.Abs(_intensity - _targetIntensity) < _tolerance)
			{
				_lastIntensity = _intensity;
				_targetIntensity = Globals.NextFloat(_minIntensity, _maxIntensity);
				_delta = 0.0;
			}
		}

		public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
		{
			Rectangle rectangle;
			if (Name == "PlayerLight")
			{
				if (Globals.Player.Items.All((Data.Objects.Item x) => x.Name != "Torch"))
				{
					return;
				}
				// The player light's position is used without the map offset that other lights
				// get.
				rectangle = new Rectangle((int)Position.X - Width / 2, (int)Position.Y - Height / 2, Width, Height);
			}
			else
			{
				int pixelOffsetX = Globals.CurrentMap.OffsetX * Globals.TileWidth;
				int pixelOffsetY = Globals.CurrentMap.OffsetY * Globals.TileHeight;
				rectangle = new Rectangle((int)(Position.X + pixelOffsetX) - Width / 2, (int)(Position.Y + pixelOffsetY) - Height / 2, Width, Height);
			}
			spriteBatch.Draw(Texture, rectangle, Color.WithOpacity(_intensity));
		}
	}
}
