/*
 * FixBitmapFont rebuilds a bitmap font so that its black background becomes transparent, and Split
 * wraps text into lines by measured word width.
 */
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElysiumSkies.Common.Extensions;

namespace ElysiumSkies.Common.Extensions
{
	public static class SpriteFontExtensions
	{
		/// <summary>
		/// Every exact opaque Color.Black pixel is made transparent and written back to the
		/// original texture, then copied into a new texture. A new SpriteFont is built from the
		/// glyph data, with kerning as (left bearing, width, right bearing). Bounds and characters
		/// are paired by index, so Glyphs and Characters must enumerate in the same order.
		/// </summary>
		public static SpriteFont FixBitmapFont(this SpriteFont font, GraphicsDevice graphics)
		{
			var texture = font.Texture;

			//Since we can't load a texture without transparency yet, let's make the black background surrounding the actual font graphic transparent.
			Color[] data = new Color[texture.Width * texture.Height];
			texture.GetData<Color>(data);

			Color[] colors = new Color[texture.Width * texture.Height];
			texture.GetData<Color>(colors);

			for (int pixel = 0; pixel < colors.Length; pixel++)
			{
				if (colors[pixel].Equals(Color.Black))
				{
					colors[pixel] = Color.Transparent;
				}
			}

			texture.SetData(colors);

			texture = new Texture2D(graphics, texture.Width, texture.Height);
			texture.SetData(colors);

			var glyphs = font.Glyphs;
			var bounds = new List<Rectangle>();
			var croppings = new List<Rectangle>();
			var chars = new List<char>();
			var lineSpacing = font.LineSpacing;
			var kernings = new List<Vector3>();
			var spacing = font.Spacing;
			var defaultChar = font.DefaultCharacter;

			foreach (var glyph in glyphs)
			{
				bounds.Add(glyph.BoundsInTexture);
				croppings.Add(glyph.Cropping);
				kernings.Add(new Vector3(glyph.LeftSideBearing, glyph.Width, glyph.RightSideBearing));
			}

			foreach (var c in font.Characters)
			{
				chars.Add(c);
			}

			font = new SpriteFont(texture, bounds, croppings, chars, lineSpacing, spacing, kernings, defaultChar);

			return font;
		}

		/// <summary>
		/// Widths add up per word, without the spaces; when the total reaches maxWidth the current
		/// line is closed and the word starts the next one. With maxWidth 100 and words 40 px wide,
		/// the third word (total 120) begins a new line. Every line keeps a trailing space, a word
		/// wider than maxWidth is not broken, and if the first word alone reaches maxWidth an empty
		/// first line is emitted.
		/// </summary>
		public static List<string> Split(this SpriteFont font, string text, int maxWidth)
		{
			var list = new List<string>();

			var words = text.Split(' ');
			var line = new StringBuilder();

			int width = 0;
			foreach (var word in words)
			{
				width += (int)font.MeasureString(word).X;

				if (width >= maxWidth)
				{
					list.Add(line.ToString());
					line.Clear();
					width = 0;
					line.Append(word + " ");
					width += (int)font.MeasureString(word).X;
				}
				else
				{
					line.Append(word + " ");
				}
			}

			if (line.ToString().Length > 0)
			{
				list.Add(line.ToString());
			}

			return list;
		}
	}
}
