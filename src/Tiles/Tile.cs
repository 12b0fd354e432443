/*
 * Plain settable data for one tile: index, tileset name, visibility and source rectangle, with no
 * behaviour.
 */
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Tiles
{
    public class Tile
    {
        public int Index { get; set; }
        public string TilesetName { get; set; }
        public bool IsVisible { get; set; }
        public Rectangle SourceRectangle { get; set; }

        public Tile()
        {
        }
    }
}
