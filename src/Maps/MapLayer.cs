/*
 * Holds one tile layer of a map as a grid of raw tile indices (Data) with matching Tile objects,
 * plus the tilesets it uses and the first index of each. Update advances a five-step animation
 * counter every 500 ms, and Draw uses it to swap in animated frames. Draw and DrawInside limit
 * work to one screen of tiles centred on the player. The lookup methods map a layer-wide index to
 * a tileset by picking the last start index that the index reaches.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.Tiles;
using ElysiumSkies.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElysiumSkies.Common.Maps
{
	public class MapLayer
	{
		/// <summary>
		/// Milliseconds since the last animation step.
		/// </summary>
		private double _elapsed;
		/// <summary>
		/// Frame position 0..4 within each animated tile's frame list.
		/// </summary>
		private int _animationIndex;

		public string Name { get; set; }

		public int[,] Data { get; set; }

		public Tile[,] Tiles { get; set; }

		public List<string> TilesetNames { get; set; }

		public List<int> TilesetStartIndex { get; set; }

		public MapLayer()
		{
			TilesetNames = new List<string>();
			TilesetStartIndex = new List<int>();
		}

		public void Update(GameTime gameTime)
		{
			_elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
			// Time past 500 ms is dropped on reset, so steps drift slightly later than every 500
			// ms.
			if (_elapsed >= 500f)
			{
				_elapsed = 0.0;
				_animationIndex++;
				// Wraps after 4, so each animated tile needs at least five frames in
				// Database.AnimatedTiles.
				if (_animationIndex > 4)
				{
					_animationIndex = 0;
				}
			}
		}

		public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Color color)
		{
			int upperBoundX = Data.GetUpperBound(0);
			int upperBoundY = Data.GetUpperBound(1);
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
			// Ends clamp to one past the last index and the loops are exclusive. Unclamped, this
			// covers tilesAcross columns, while DrawInside's inclusive loops cover one more.
			if (endX > upperBoundX + 1)
			{
				endX = upperBoundX + 1;
			}
			if (endY > upperBoundY + 1)
			{
				endY = upperBoundY + 1;
			}
			for (int i = startY; i < endY; i++)
			{
				for (int j = startX; j < endX; j++)
				{
					// Data and Tiles are indexed [x, y], so the first dimension is the column.
					int tileIndex = Data[j, i];
					Tile tile = Tiles[j, i];
					if (tileIndex != -1)
					{
						// Animated frames are keyed by tileset name and raw index; the frame
						// number picks a source rectangle from the same sprite sheet.
						Tuple<string, int> key = new Tuple<string, int>(tile.TilesetName, tileIndex);
						bool isAnimated = Database.AnimatedTiles.ContainsKey(key);
						SpriteSheet spriteSheet = Database.Tilesets[tile.TilesetName];
						Rectangle sourceRectangle = tile.SourceRectangle;
						if (isAnimated)
						{
							sourceRectangle = spriteSheet[Database.AnimatedTiles[key][_animationIndex]];
						}
						// Invisible tiles are skipped after the lookups and do not count toward
						// FrameCounter.TilesDrawn.
						if (tile.IsVisible)
						{
							spriteBatch.Draw(spriteSheet.Texture, new Vector2(j * spriteSheet.Width, i * spriteSheet.Height), sourceRectangle, color);
							FrameCounter.TilesDrawn++;
						}
					}
				}
			}
		}

		public void DrawInside(GameTime gameTime, SpriteBatch spriteBatch, Color color)
		{
			int upperBoundX = Data.GetUpperBound(0);
			int upperBoundY = Data.GetUpperBound(1);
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
			if (endX > upperBoundX)
			{
				endX = upperBoundX;
			}
			if (endY > upperBoundY)
			{
				endY = upperBoundY;
			}
			Map currentMap = Globals.CurrentMap;
			List<Data.Objects.Trigger> triggers = new List<Data.Objects.Trigger>();
			foreach (Data.Objects.Trigger trigger in Database.Triggers[currentMap.Name])
			{
				triggers.Add(trigger);
			}
			for (int i = startY; i <= endY; i++)
			{
				for (int j = startX; j <= endX; j++)
				{
					int tileIndex = Data[j, i];
					// Empty cells (0 or -1) are filled with tile 1023 unless a trigger sits there.
					// Trigger positions are shifted by the map offset to match layer cells.
					if (tileIndex == 0 || tileIndex == -1)
					{
						if (!triggers.Any((Data.Objects.Trigger t) => t.Position + new Vector2(currentMap.OffsetX, currentMap.OffsetY) == new Vector2(j, i)))
						{
							SpriteSheet tileset = GetTileset(1023);
							Rectangle tile = GetTile(1023);
							spriteBatch.Draw(tileset.Texture, new Vector2(j * tileset.Width, i * tileset.Height), tile, color);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws the base tile, then overlays a piece from the auto-tile sheet chosen by which of
		/// the four neighbours differ from SecondaryIndex.
		/// </summary>
		private void DrawAutoTile(int x, int y, int tileIndex, Color color, SpriteBatch spriteBatch)
		{
			SpriteSheet tileset = GetTileset(tileIndex);
			Rectangle sourceRectangle = tileset[tileIndex];
			spriteBatch.Draw(tileset.Texture, new Vector2(x * tileset.Width, y * tileset.Height), sourceRectangle, color);
			AutoTile autoTile = Database.AutoTiles[tileIndex];
			int upperBoundX = Data.GetUpperBound(0);
			int upperBoundY = Data.GetUpperBound(1);
			// At x or y of 0, or at the last two indices, only the base tile is drawn, so
			// neighbour reads stay in range.
			if (x + 1.0 >= upperBoundX || y + 1.0 >= upperBoundY || x - 1.0 < 0.0 || y - 1.0 < 0.0)
			{
				return;
			}
			int aboveBit = (Data[x, y - 1] != autoTile.SecondaryIndex) ? 1 : 0;
			int rightBit = (Data[x + 1, y] != autoTile.SecondaryIndex) ? 2 : 0;
			int belowBit = (Data[x, y + 1] != autoTile.SecondaryIndex) ? 4 : 0;
			int leftBit = (Data[x - 1, y] != autoTile.SecondaryIndex) ? 8 : 0;
			// Bits 1, 2, 4 and 8 stand for above, right, below and left. For example, only the
			// right and left neighbours differing gives 2|8 = 10 as the sheet frame.
			int maskValue = aboveBit | rightBit | belowBit | leftBit;
			sourceRectangle = autoTile.SpriteSheet[maskValue];
			spriteBatch.Draw(autoTile.Texture, new Vector2(x * tileset.Width, y * tileset.Height), sourceRectangle, color);
		}

		public SpriteSheet GetTileset(int index)
		{
			Dictionary<string, SpriteSheet> tilesets = Database.Tilesets;
			int tilesetIndex = 0;
			// Start indices are 1-based, compared against index+1, and the last one reached wins,
			// so they must ascend. With starts [1, 257], index 255 picks the first tileset and 256
			// the second; an index below every start falls back to tileset 0.
			for (int i = 0; i < TilesetStartIndex.Count; i++)
			{
				if (index + 1 >= TilesetStartIndex[i])
				{
					tilesetIndex = i;
				}
			}
			return tilesets[TilesetNames[tilesetIndex]];
		}

		/// <summary>
		/// Same lookup as GetTileset, returning only the name.
		/// </summary>
		public string GetTilesetName(int index)
		{
			int tilesetIndex = 0;
			for (int i = 0; i < TilesetStartIndex.Count; i++)
			{
				if (index + 1 >= TilesetStartIndex[i])
				{
					tilesetIndex = i;
				}
			}
			return TilesetNames[tilesetIndex];
		}

		public Rectangle GetTile(int index)
		{
			Dictionary<string, SpriteSheet> tilesets = Database.Tilesets;
			int tilesetIndex = 0;
			for (int i = 0; i < TilesetStartIndex.Count; i++)
			{
				if (index + 1 >= TilesetStartIndex[i])
				{
					tilesetIndex = i;
				}
			}
			// Subtracts the tileset's 1-based start to get a local frame; for example, index 300
			// with start 257 gives frame 44.
			return tilesets[TilesetNames[tilesetIndex]][index - (TilesetStartIndex[tilesetIndex] - 1)];
		}
	}
}
