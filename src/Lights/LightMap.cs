/*
 * Builds a screen-sized light mask and hands it to the light shader. Render clears its own render
 * target to the time's ambient colour, then adds the player's light and each map light with
 * additive blending under the camera transform. Draw only sets the shader's LightMask and Opacity
 * parameters and applies the first pass, so it must run after Render and before the scene draw
 * that is to be lit. Both skip work when disabled or on inside maps, and Draw also skips interior
 * maps.
 */
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Lights;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace ElysiumSkies.Common.Lights
{
	public class LightMap
	{
		private GraphicsDevice _graphicsDevice;

		private RenderTarget2D _renderTarget;

		public float LightValue { get; set; }

		public bool IsEnabled { get; set; }

		public int Width
		{
			get
			{
				return Globals.VirtualWidth;
			}
		}

		public int Height
		{
			get
			{
				return Globals.VirtualHeight;
			}
		}

		public Effect LightEffect
		{
			get
			{
				return Database.Shaders[ShaderNames.Light];
			}
		}

		public RenderTarget2D RenderTarget
		{
			get
			{
				return _renderTarget;
			}
			set
			{
				_renderTarget = value;
			}
		}

		public LightMap(GraphicsDevice graphicsDevice)
		{
			_graphicsDevice = graphicsDevice;
			// Sized once from the virtual resolution, so a later change to that resolution is not
			// picked up.
			_renderTarget = new RenderTarget2D(graphicsDevice, Width, Height);
			LightValue = 1f;
			IsEnabled = false;
		}

		public void Render(GameTime gameTime, SpriteBatch spriteBatch)
		{
			if (IsEnabled && !Globals.CurrentMap.IsInside)
			{
				RenderLights(gameTime, spriteBatch);
			}
		}

		private void RenderLights(GameTime gameTime, SpriteBatch spriteBatch)
		{
			// The target stays bound after this method returns; switching back is left to the
			// caller.
			_graphicsDevice.SetRenderTarget(_renderTarget);
			_graphicsDevice.Clear(Globals.Time.AmbientLightColor);
			spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, SamplerState.PointClamp, null, null, null, Globals.Camera.TransformMatrix);
			// Light.Draw repeats this Torch check, so without a torch the player light is skipped
			// either way.
			if (Globals.Player.Items.Any((Data.Objects.Item x) => x.Name == "Torch"))
			{
				Globals.Player.Light.Draw(gameTime, spriteBatch);
			}
			foreach (Light light in Globals.CurrentMap.Lights)
			{
				light.Draw(gameTime, spriteBatch);
			}
			spriteBatch.End();
		}

		public void Draw(GameTime gameTime)
		{
			if (IsEnabled && !Globals.CurrentMap.IsInside && !Globals.CurrentMap.IsInterior)
			{
				LightEffect.Parameters["LightMask"].SetValue(_renderTarget);
				LightEffect.Parameters["Opacity"].SetValue(LightValue);
				LightEffect.CurrentTechnique.Passes[0].Apply();
			}
		}
	}
}
