/*
 * Builds a stationary NPC for the Procia interior map. It sets the name, the map position (64, 26)
 * facing east, the Man001 tileset with its matching animation set, and one dialog stored under the
 * "Default" key.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Patterns;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Models.NPCs.Procia
{
    public class AlwynBranford : NPC
    {
        public AlwynBranford() : base()
        {
            Name = "Elder Alwyn";
            Map = ElysiumSkies.Common.Maps.MapNames.ProciaInterior;
            SetMapPosition(64, 26);
            FacingDirection = FacingDirections.East;
            Tileset = Database.Tilesets["Man001"];
            WithAnimationSet(Database.TileAnimationSet("Man001"));

            // Registers four lines, in list order, as this NPC's only dialog.
            AddDialog("Default", new List<string>
            {
                "A ship you say? ",
                "There are no ships",
                "here in Procia Town.",
                "Maybe in Ithara?"
            });
           
        }

    }
}
