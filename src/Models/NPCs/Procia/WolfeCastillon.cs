/*
 * An innkeeper inside the interior map who charges a fixed nightly fee. The constructor sets his
 * position, sprites, the inn flag, the fee and dialog for offering a stay, failing to pay and
 * finishing a stay.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Time;
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Models.NPCs.Procia
{
    public class WolfeCastillon : NPC
    {
        public WolfeCastillon()
        {
            Name = "Innkeeper Wolfe";
            Map = MapNames.ProciaInterior;
            SetMapPosition(19, 29);
            FacingDirection = FacingDirections.West;
            Tileset = Database.Tilesets["InnKeeper001"];
            WithAnimationSet(Database.TileAnimationSet("InnKeeper001"));
            IsInnKeeper = true;
            // The Default dialog below states the 5gp price as literal text, so changing this fee
            // also means editing that line.
            ServiceCost = 5;
            AddDialog("Default", new List<string>
            {
                "Welcome, one nights",
                "board is 5gp. Would",
                "you like to stay?"
            });
            // FailedTransaction and TransactionComplete are the outcome texts, stored beside
            // Default under these keys.
            AddDialog("FailedTransaction", new List<string>
            {
                "You don't have enough",
                "to stay tonight.",
                "Sorry pal."
            });
            AddDialog("TransactionComplete", new List<string>
            {
                "Good morning!",
                "I hope your stay was",
                "nice."
            });

        }
    }
}
