/*
 * Content pipeline reader that builds a Map from a width, a height, and then one comma-separated
 * string per row. The result has a single layer named Ground.
 */
using ElysiumSkies.Common.Maps;
using Microsoft.Xna.Framework.Content;
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Pipeline
{
    public class MapReader : ContentTypeReader<Map>
    {
        protected override Map Read(ContentReader input, Map existingInstance)
        {
            var mw = input.ReadInt32();
            var mh = input.ReadInt32();

            // Indexed as [x, y], so the first index is the column.
            int[,] data = new int[mw, mh];
            for (int y = 0; y < mh; y++)
            {
                // Each row string must hold at least mw values. Extra values are ignored, fewer
                // throw IndexOutOfRangeException, and a non-numeric value makes Convert.ToInt32
                // throw.
                var row = input.ReadString().Split(',');
                for (int x = 0; x < mw; x++)
                {
                    data[x, y] = Convert.ToInt32(row[x]);
                }
            }

            return new Map()
            {
                Width = mw,
                Height = mh,
                Layers = new List<MapLayer>() { new MapLayer() { Name = "Ground", Data = data } }
            };
        }
    }
}
