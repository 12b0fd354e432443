/*
 * Tile attributes, filled either through setters or by parsing one pipe-separated text record.
 */
using System;
using ElysiumSkies.Common.Data;

namespace ElysiumSkies.Common.Tiles
{
    public class TileProperty
    {
        public int Id { get; set; }
        public FieldTypes Type { get; set; }
        public bool IsCollision { get; set; }
        public bool IsWater { get; set; }
        public bool IsTown { get; set; }
        public bool IsCastle { get; set; }
        public bool IsSlow { get; set; }
        public bool IsDamaging { get; set; }
        public bool IsCounter { get; set; }
        public bool IsMinable { get; set; }
        public bool IsVisible { get; set; }
        public string TilesetName { get; set; }

        public TileProperty()
        {
        }

        public TileProperty(string input)
        {
            // Expects at least 12 fields: id, field type as an integer, nine 0/1 flags, then the
            // tileset name; fewer throws IndexOutOfRangeException, non-numeric numbers throw
            // FormatException, and extra fields are ignored. Any non-zero flag reads as true. Trim
            // strips surrounding whitespace, such as a trailing newline, before the name is taken.
            // E.g. "5|2|1|0|0|0|0|0|0|0|1|Grass" gives Id 5, Type 2, IsCollision and IsVisible
            // true, TilesetName "Grass".
            var split = input.Trim().Split('|');
            Id = Convert.ToInt32(split[0]);
            Type = (FieldTypes)Convert.ToInt32(split[1]);
            IsCollision = Convert.ToBoolean(Convert.ToInt32(split[2]));
            IsWater = Convert.ToBoolean(Convert.ToInt32(split[3]));
            IsTown = Convert.ToBoolean(Convert.ToInt32(split[4]));
            IsCastle = Convert.ToBoolean(Convert.ToInt32(split[5]));
            IsSlow = Convert.ToBoolean(Convert.ToInt32(split[6]));
            IsDamaging = Convert.ToBoolean(Convert.ToInt32(split[7]));
            IsCounter = Convert.ToBoolean(Convert.ToInt32(split[8]));
            IsMinable = Convert.ToBoolean(Convert.ToInt32(split[9]));
            IsVisible = Convert.ToBoolean(Convert.ToInt32(split[10]));
            TilesetName = Convert.ToString(split[11]);
        }
    }
}
