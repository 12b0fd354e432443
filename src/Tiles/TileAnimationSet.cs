/*
 * Named map from each facing direction to a list of tile indices, built by chaining SetDirection
 * calls.
 */
using System.Collections.Generic;
using System.Linq;
using ElysiumSkies.Common.Data;

namespace ElysiumSkies.Common.Tiles
{
    public class TileAnimationSet
    {
        public string Name { get; set; }
        public Dictionary<FacingDirections, List<int>> Tiles { get; } = 
            new Dictionary<FacingDirections, List<int>>();

        public TileAnimationSet(string name)
        {
            Name = name;
        }

        public TileAnimationSet SetDirection(FacingDirections direction, params int[] tiles)
        {
            // Replaces any earlier list for that direction; passing no tiles stores an empty list.
            Tiles[direction] = tiles.ToList();
            return this;
        }
    }
}
