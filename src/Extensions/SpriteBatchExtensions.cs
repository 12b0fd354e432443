/*
 * Text helpers for SpriteBatch: centering on the virtual screen width, a drop shadow, and right
 * alignment to a given x.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElysiumSkies.Common.Data;

namespace ElysiumSkies.Common.Extensions
{
	public static class SpriteBatchExtensions
	{
		/// <summary>
		/// position.X is added to the centred x, so it acts as an offset from centre; e.g. 200 px
		/// of text at position (0, 50) lands at x = VirtualWidth / 2 - 100. The drawn position is
		/// returned.
		/// </summary>
		public static Vector2 DrawStringCentered(this SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, Color color)
		{
			var measurements = font.MeasureString(text);
            var x = (Globals.VirtualWidth / 2f) - (measurements.X / 2f);

			spriteBatch.DrawString(font, text, position + new Vector2(x, 0), color);

			return position + new Vector2(x, 0);
		}

		/// <summary>
		/// The shadow is drawn first, 2 px down-right at 75% opacity, so the text covers it.
		/// </summary>
		public static void DrawStringWithShadow(this SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, Color color, Color shadow)
		{
			spriteBatch.DrawString(font, text, position + new Vector2(2, 2), shadow.WithOpacity(0.75f));
			spriteBatch.DrawString(font, text, position, color);
		}

        /// <summary>
        /// Only position.Y is used; x becomes rightPoint minus the text width, so the text ends at
        /// rightPoint.
        /// </summary>
        public static void DrawStringAlignedRight(this SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, float rightPoint, Color color)
        {
            var measurements = font.MeasureString(text);
            var x = rightPoint - measurements.X;

            spriteBatch.DrawString(font, text, new Vector2(x, position.Y), color);
        }

		/// <summary>
		/// Same right alignment, with a shadow drawn first as in DrawStringWithShadow.
		/// </summary>
		public static void DrawStringAlignedRight(this SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, float rightPoint, Color color, Color shadow)
        {
            var measurements = font.MeasureString(text);
            var newPosition = new Vector2(rightPoint - measurements.X, position.Y);

			spriteBatch.DrawString(font, text, newPosition + new Vector2(2, 2), shadow.WithOpacity(0.75f));
			spriteBatch.DrawString(font, text, newPosition, color);
        }
	}
}
