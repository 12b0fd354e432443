/*
 * Pixel-reading helpers: GetPixels copies a whole texture or one rectangle of it into a row-major
 * Color array, and GetPixel reads such an array.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Extensions
{
	public static class Texture2DExtensions
	{
		/// <summary>
		/// Row-major index x + y * width, e.g. (3, 2) in a 10-wide array is index 23; width must be
		/// the array's row width, not the texture's, when reading a sub-rectangle.
		/// </summary>
		public static Color GetPixel(this Color[] colors, int x, int y, int width)
		{
			return colors[x + y * width];
		}

		public static Color[] GetPixels(this Texture2D texture)
		{
			Color[] colors1D = new Color[texture.Width * texture.Height];
			texture.GetData(colors1D);

			return colors1D;
		}

		public static Color[] GetPixels(this Texture2D texture, int x, int y, int width, int height)
		{
			Color[] colors = new Color[width * height];
			var rect = new Rectangle(x, y, width, height);
			texture.GetData<Color>(0, rect, colors, 0, width * height);

			return colors;
		}

		/// <summary>
		/// Returns the same width * height pixels as the overload without graphics; the full copy
		/// goes into a new texture that is disposed before returning.
		/// </summary>
		public static Color[] GetPixels(this Texture2D texture, GraphicsDevice graphics, int x, int y, int width, int height)
		{
			Color[] data = new Color[texture.Width * texture.Height];
            texture.GetData<Color>(data);

			Color[] colors = new Color[width * height];
			var rect = new Rectangle(x, y, width, height);
			texture.GetData<Color>(0, rect, colors, 0, width * height);

			texture = new Texture2D(graphics, texture.Width, texture.Height);
            texture.SetData(data);
			texture.Dispose();

			return colors;
		}
	}
}
