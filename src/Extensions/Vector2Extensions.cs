/*
 * Converts a position to map-relative space by subtracting the current map's offset, the reverse
 * of the offset BattleTrigger adds; with no map loaded the input comes back unchanged.
 */
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Extensions
{
    public static class Vector2Extensions
    {
        public static Vector2 RemoveOffset(this Vector2 input)
        {
            int offsetX = 0;
            int offsetY = 0;
            if (Globals.CurrentMap != null)
            {
                offsetX = Globals.CurrentMap.OffsetX;
                offsetY = Globals.CurrentMap.OffsetY;
            }
            return new Vector2(input.X - offsetX, input.Y - offsetY);
        }
    }
}
