/*
 * Builds a stationary NPC for the Procia interior map. It sets the name, the map position (39, 47)
 * facing south, the Sage001 tileset with its matching animation set, and one dialog under the
 * "Default" key.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Patterns;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Models.NPCs.Procia
{
    public class DedricLawson : NPC
    {
        public DedricLawson() : base()
        {
            Name = "Sage Dedric";
            Map = ElysiumSkies.Common.Maps.MapNames.ProciaInterior;
            SetMapPosition(39, 47);
            FacingDirection = FacingDirections.South;
            Tileset = Database.Tilesets["Sage001"];
            WithAnimationSet(Database.TileAnimationSet("Sage001"));

            // Registers the four lines in list order as the only dialog.
            AddDialog("Default", new List<string>()
            {
                "Have the winds ",
                "abandoned us? Maybe",
                "things are different",
                "in Ithara."
            });

        }

    }
}
