/*
 * Color helpers: copying a color with a new alpha, and parsing hex strings.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Extensions
{
	public static class ColorExtensions
	{
		/// <summary>
		/// Keeps the RGB of color and sets alpha from opacity in the 0–1 range.
		/// </summary>
		public static Color WithOpacity(this Color color, float opacity)
		{
			return new Color(color, opacity);
		}

        /// <summary>
        /// A leading '#' is dropped; fewer than 6 digits throws, exactly 6 read as opaque RRGGBB,
        /// more than 6 as AARRGGBB, so "80FF0000" is red at alpha 128; 7 digits throw at
        /// Substring(6, 2), and digits past 8 are ignored.
        /// </summary>
        public static Color FromHex(this String hex)
        {
            if (hex.StartsWith("#"))
            {
                hex = hex.Substring(1);
            }

            if (hex.Length < 6)
            {
                throw new Exception("Color not valid");
            }
            else if (hex.Length > 6)
            {
                return new Color(
                    int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber), //r
                    int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber), //g
                    int.Parse(hex.Substring(6, 2), NumberStyles.HexNumber), //b
                    int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber)  //a
                );
            }
            else
            {
                return new Color(
                    int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber), //r
                    int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber), //g
                    int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) //b
                );
            }
        }
	}
}
