using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.IO;
using ElysiumSkies.Common.Lights;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.Time;
using ElysiumSkies.Common.Tiles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ElysiumSkies.Common.Lights
{
	/// <summary>
	/// Shadow pass into a virtual-screen-sized target, using the same shader as the light map.
	/// </summary>
	public class ShadowMap
	{
		private GraphicsDevice _graphicsDevice;

		private readonly RenderTarget2D _renderTarget;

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

		public Effect ShadowEffect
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
		}

		public ShadowMap(GraphicsDevice graphicsDevice)
		{
			_graphicsDevice = graphicsDevice;
			_renderTarget = new RenderTarget2D(graphicsDevice, Width, Height);
			IsEnabled = false;
		}

		public void Render(GameTime gameTime, SpriteBatch spriteBatch)
		{
			_graphicsDevice.SetRenderTarget(_renderTarget);
			// Cleared on every call, even when disabled, so a skipped pass leaves an empty target.
			_graphicsDevice.Clear(Color.Transparent);
			// Runs only outdoors and at times of day other than Dawn, value 0, Afternoon, Noon and
			// Dusk.
			if (IsEnabled && !Globals.CurrentMap.IsInside && !Globals.CurrentMap.IsInterior && Globals.Time.TimeOfDay != TimeOfDay.Dawn && Globals.Time.TimeOfDay != 0 && Globals.Time.TimeOfDay != TimeOfDay.Afternoon && Globals.Time.TimeOfDay != TimeOfDay.Noon && Globals.Time.TimeOfDay != TimeOfDay.Dusk)
			{
				spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, Globals.Camera.TransformMatrix);
				// SingleOrDefault throws if more than one layer is named Shadow.
				MapLayer mapLayer = Globals.CurrentMap.Layers.SingleOrDefault((MapLayer x) => x.Name == "Shadow");
				if (mapLayer != null)
				{
					Vector2 position = Globals.Player.Position;
					int upperBound = mapLayer.Data.GetUpperBound(0);
					int upperBound2 = mapLayer.Data.GetUpperBound(1);
					// Same player-centred window as MapLayer.Draw, but with inclusive bounds.
					int num = Globals.VirtualWidth / Globals.TileWidth;
					int num2 = Globals.VirtualHeight / Globals.TileHeight;
					int num3 = Globals.Player.X - num / 2;
					int num4 = Globals.Player.Y - num2 / 2;
					int num5 = num3 + num;
					int num6 = num4 + num2;
					if (num3 < 0)
					{
						num3 = 0;
					}
					if (num4 < 0)
					{
						num4 = 0;
					}
					if (num5 > upperBound)
					{
						num5 = upperBound;
					}
					if (num6 > upperBound2)
					{
						num6 = upperBound2;
					}
					List<Vector2> list = new List<Vector2>();
					for (int i = num4; i <= num6; i++)
					{
						for (int j = num3; j <= num5; j++)
						{
							int num7 = mapLayer.Data[j, i];
							// Each axis ends as +1 when the player offset is at least 1, otherwise
							// -1. An offset of 0 gives -1.
							float num8 = position.X - j;
							float num9 = position.Y - i;
							if (num8 > 1f)
							{
								num8 = 1f;
							}
							if (num8 < 1f)
							{
								num8 = -1f;
							}
							if (num9 > 1f)
							{
								num9 = 1f;
							}
							if (num9 < 1f)
							{
								num9 = -1f;
							}
							if (num7 != -1)
							{
								SpriteSheet tileset = mapLayer.GetTileset(num7);
								TileProperty tileProperty = Database.TileProperties.SingleOrDefault((TileProperty t) => t.Id == num7);
								// Tiles without a property entry count as visible.
								if (tileProperty == null || tileProperty.IsVisible)
								{
									int num10 = j * tileset.Width;
									int num11 = i * tileset.Height;
									if (!list.Contains(new Vector2(num10, num11)))
									{
										list.Add(new Vector2(num10, num11));
									}
									// Collects pixel positions stepping away from the player. With
									// j = 10, +1 and 16 px tiles this gives 160, 144, 128, 112 and
									// 96. Step 0 repeats the tile itself, hence the duplicate
									// check.
									for (int k = 0; k < 5; k++)
									{
										num10 = (int)((j - num8 * k) * tileset.Width);
										num11 = (int)((i - num9 * k) * tileset.Height);
										if (!list.Contains(new Vector2(num10, num11)))
										{
											list.Add(new Vector2(num10, num11));
										}
									}
								}
							}
						}
					}
				}
				spriteBatch.End();
			}
		}

		public void Draw(GameTime gameTime)
		{
		}

		public void SaveScreenshot()
		{
			// Named by local time down to the second, so two shots in the same second overwrite
			// one file.
			string text = DateTime.Now.ToString("MM-dd-yy H;mm;ss");
			try
			{
				// Writes into the saves directory without creating it. Any failure is ignored.
				using (FileStream dest = System.IO.File.Create(Path.Combine(Path.Combine(global::ElysiumSkies.Common.IO.File.AppStorageDir, global::ElysiumSkies.Common.IO.File.SavesDirectory), text + ".png")))
				{
					_renderTarget.SaveAsPng(dest, Width, Height);
				}
			}
			catch
			{
			}
		}
	}
}
