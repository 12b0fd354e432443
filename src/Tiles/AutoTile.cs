/*
 * Pairs a tileset texture with a SpriteSheet cut at Globals.TileWidth by Globals.TileHeight with
 * no spacing, plus a secondary index; the parameterless constructor leaves all three unset.
 */
using ElysiumSkies.Common.Sprites;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Tiles
{
    public class AutoTile
    {
        public Texture2D Texture { get; set; }
        public SpriteSheet SpriteSheet { get; set; }
        public int SecondaryIndex { get; set; }

        public AutoTile()
        {
        }

        public AutoTile(int x, int y, int secondaryIndex, Texture2D tileset, GraphicsDevice graphics)
        {
            SecondaryIndex = secondaryIndex;
            Texture = tileset;
            SpriteSheet = new SpriteSheet(Texture, Globals.TileWidth, Globals.TileHeight);
        }
    }
}
