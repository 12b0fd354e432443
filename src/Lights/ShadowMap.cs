/*
 * Prepares a screen-sized shadow render target around the player. Render always binds the target
 * and clears it to transparent. When enabled outdoors at the listed times, it scans one screen of
 * the layer named Shadow and collects de-duplicated pixel positions for each visible tile and for
 * tiles stepped away from it. SaveScreenshot writes the target as a PNG into the saves folder.
 */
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
			// Binding and clearing happen even when disabled, so the target is transparent rather
			// than stale; the target stays bound afterwards.
			_graphicsDevice.SetRenderTarget(_renderTarget);
			_graphicsDevice.Clear(Color.Transparent);
			// Runs only outdoors and at times of day other than Dawn, Day, Afternoon, Noon and
			// Dusk.
			if (IsEnabled && !Globals.CurrentMap.IsInside && !Globals.CurrentMap.IsInterior && Globals.Time.TimeOfDay != TimeOfDay.Dawn && Globals.Time.TimeOfDay != TimeOfDay.Day && Globals.Time.TimeOfDay != TimeOfDay.Afternoon && Globals.Time.TimeOfDay != TimeOfDay.Noon && Globals.Time.TimeOfDay != TimeOfDay.Dusk)
			{
				spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, Globals.Camera.TransformMatrix);
				// SingleOrDefault throws if more than one layer is named Shadow; with no such
				// layer, the Begin/End pair still runs with nothing drawn.
				MapLayer mapLayer = Globals.CurrentMap.Layers.SingleOrDefault((MapLayer x) => x.Name == "Shadow");
				if (mapLayer != null)
				{
					Vector2 position = Globals.Player.Position;
					int upperBoundX = mapLayer.Data.GetUpperBound(0);
					int upperBoundY = mapLayer.Data.GetUpperBound(1);
					// The window is one screen of tiles centred on the player's tile. For example,
					// 20x11 tiles with the player at (30,8) scans x 20..40 and y 3..14 before
					// clamping.
					int tilesAcross = Globals.VirtualWidth / Globals.TileWidth;
					int tilesDown = Globals.VirtualHeight / Globals.TileHeight;
					int startX = Globals.Player.X - tilesAcross / 2;
					int startY = Globals.Player.Y - tilesDown / 2;
					int endX = startX + tilesAcross;
					int endY = startY + tilesDown;
					if (startX < 0)
					{
						startX = 0;
					}
					if (startY < 0)
					{
						startY = 0;
					}
					// Ends are clamped to the last index and the loops are inclusive, so reads
					// stay inside Data.
					if (endX > upperBoundX)
					{
						endX = upperBoundX;
					}
					if (endY > upperBoundY)
					{
						endY = upperBoundY;
					}
					List<Vector2> shadowPositions = new List<Vector2>();
					for (int i = startY; i <= endY; i++)
					{
						for (int j = startX; j <= endX; j++)
						{
							int tileIndex = mapLayer.Data[j, i];
							float stepX = position.X - j;
							float stepY = position.Y - i;
							// Together these checks leave only 1 or -1: 1 when the difference is
							// at least 1, and -1 otherwise, including 0.
							if (stepX > 1f)
							{
								stepX = 1f;
							}
							if (stepX < 1f)
							{
								stepX = -1f;
							}
							if (stepY > 1f)
							{
								stepY = 1f;
							}
							if (stepY < 1f)
							{
								stepY = -1f;
							}
							if (tileIndex != -1)
							{
								SpriteSheet tileset = mapLayer.GetTileset(tileIndex);
								// Properties are matched by the raw layer value with a linear
								// search for each tile; a tile with no entry counts as visible.
								TileProperty tileProperty = Database.TileProperties.SingleOrDefault((TileProperty t) => t.Id == tileIndex);
								if (tileProperty == null || tileProperty.IsVisible)
								{
									int pixelX = j * tileset.Width;
									int pixelY = i * tileset.Height;
									if (!shadowPositions.Contains(new Vector2(pixelX, pixelY)))
									{
										shadowPositions.Add(new Vector2(pixelX, pixelY));
									}
									// Steps by one tile in the signs chosen above. For a 16 px
									// tile at (3,4) with stepX -1 and stepY 1, x runs 48, 64, 80,
									// 96, 112 and y runs 64, 48, 32, 16, 0; k = 0 repeats the
									// tile's own position, which Contains drops.
									for (int k = 0; k < 5; k++)
									{
										pixelX = (int)((j - stepX * k) * tileset.Width);
										pixelY = (int)((i - stepY * k) * tileset.Height);
										// Contains on a list is a linear scan, so de-duplication
										// cost grows with the number of positions collected.
										if (!shadowPositions.Contains(new Vector2(pixelX, pixelY)))
										{
											shadowPositions.Add(new Vector2(pixelX, pixelY));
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
			// The name holds the date and time only to the second, with semicolons between the
			// time parts, so two saves in the same second hit the same file and Create overwrites
			// it.
			string fileName = DateTime.Now.ToString("MM-dd-yy H;mm;ss");
			try
			{
				// Any error, including a missing saves folder, is ignored, so a failed screenshot
				// gives no sign.
				using (FileStream dest = System.IO.File.Create(Path.Combine(Path.Combine(global::ElysiumSkies.Common.IO.File.AppStorageDir, global::ElysiumSkies.Common.IO.File.SavesDirectory), fileName + ".png")))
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
