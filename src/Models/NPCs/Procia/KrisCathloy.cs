/*
 * A child in the town map who stands in one place during daytime and is moved to another tile at
 * other times. He has no movement route, so UpdateWorldPosition is the only thing that moves him.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Time;
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Models.NPCs.Procia
{
    public class KrisCathloy : NPC
    {
        public KrisCathloy()
        {
            Name = "Kris";
            Map = MapNames.Procia;
            // This matches the daytime tile in UpdateWorldPosition, so the first daytime call
            // doesn't shift him.
            SetMapPosition(17, 46);
            FacingDirection = FacingDirections.East;
            Tileset = Database.Tilesets["Kid001"];
            WithAnimationSet(Database.TileAnimationSet("Kid001"));
            AddDialog("Default", new List<string>
            {
                "I heard the Winds",
                "come from the lakes.",
                "Isn't that daft!"
            });
        }

        public override void UpdateWorldPosition()
        {
            var timeOfDay = Globals.Time.TimeOfDay;
            if (timeOfDay == TimeOfDay.Dawn || timeOfDay == TimeOfDay.Day || timeOfDay == TimeOfDay.Noon ||
                timeOfDay == TimeOfDay.Afternoon || timeOfDay == TimeOfDay.Dusk)
            {
                Map = MapNames.Procia;
                IsAsleep = false;
                PixelOffsetX = 0;
                PixelOffsetY = 0;
                // He has no route of his own, but the shared index is still cleared, as in the
                // other townspeople.
                _patternIndex = 0;
                SetMapPosition(17, 46);
                return;
            }
            // Only the tile changes outside daytime; Map and the offsets are left unchanged.
            SetMapPosition(52, 60);
        }
    }
}
