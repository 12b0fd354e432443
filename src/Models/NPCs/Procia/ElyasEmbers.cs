/*
 * Builds a stationary NPC for the Procia interior map. It sets the name, the map position (60, 43)
 * facing east, the Man002 tileset and its animation set, and one "Default" dialog.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Models.NPCs.Procia
{
    public class ElyasEmbers : NPC
    {
        public ElyasEmbers() : base()
        {
            Name = "Elyas Embers";
            Map = ElysiumSkies.Common.Maps.MapNames.ProciaInterior;
            SetMapPosition(60, 43);
            FacingDirection = FacingDirections.East;
            Tileset = Database.Tilesets["Man002"];
            WithAnimationSet(Database.TileAnimationSet("Man002"));

            // Seven entries in list order; the empty string is passed as a line like the others
            // and separates the two remarks.
            AddDialog("Default", new List<string>()
            {
                "This used to be a ",
                "mining town, but the",
                "mine has long since",
                "dried up.",
                "",
                "Left my best pick",
                "there too!"
            });
        }

        

    }
}
