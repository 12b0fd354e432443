/*
 * Converts rectangles between the virtual resolution and the device's pixel size, read from
 * Android display metrics. AdjustForScreen multiplies by the per-axis scale and
 * AdjustForDrawableScreen divides by it, so each undoes the other. With a screen twice the virtual
 * width, x 100 becomes 200 and back. Results are truncated to int, so the round trip can lose a
 * pixel.
 */
using Android.Content.Res;
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Extensions
{
	public static class RectangleExtensions
	{
		public static Rectangle AdjustForScreen(this Rectangle input)
		{
			var metrics = Resources.System.DisplayMetrics;
			var screenWidth = metrics.WidthPixels;
			var screenHeight = metrics.HeightPixels;
			var xScale = (float)screenWidth / Globals.VirtualWidth;
			var yScale = (float)screenHeight / Globals.VirtualHeight;
			var x = input.X * xScale;
			var y = input.Y * yScale;
			var width = input.Width * xScale;
			var height = input.Height * yScale;
			return new Rectangle((int)x, (int)y, (int)width, (int)height);
		}

		public static Rectangle AdjustForDrawableScreen(this Rectangle input)
		{
			var metrics = Resources.System.DisplayMetrics;
			var screenWidth = metrics.WidthPixels;
			var screenHeight = metrics.HeightPixels;
			var xScale = (float)screenWidth / Globals.VirtualWidth;
			var yScale = (float)screenHeight / Globals.VirtualHeight;
			var x = input.X / xScale;
			var y = input.Y / yScale;
			var width = input.Width / xScale;
			var height = input.Height / yScale;
			return new Rectangle((int)x, (int)y, (int)width, (int)height);
		}
	}
}
