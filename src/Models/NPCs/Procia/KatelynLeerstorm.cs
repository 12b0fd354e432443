/*
 * A shopkeeper inside the interior map who sells a fixed list of five goods and holds the text for
 * each stage of a buy or sell exchange. Everything is set up in the constructor: position,
 * sprites, the merchant flag, the wares fetched from Database, and dialog stored under string
 * keys. Nothing here changes her position or routine over time.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Time;
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Models.NPCs.Procia
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly.
    /// </summary>
    class KatelynLeerstorm : NPC
    {
        public KatelynLeerstorm()
        {
            Name = "Merchant Katelyn";
            Map = MapNames.ProciaInterior;
            SetMapPosition(17, 46);
            FacingDirection = FacingDirections.South;
            Tileset = Database.Tilesets["Merchant001"];
            WithAnimationSet(Database.TileAnimationSet("Merchant001"));
            // IsMerchant is what marks her as selling the Wares list below.
            IsMerchant = true;

            // Each entry is fetched from Database when this NPC is built; the list mixes items, a
            // weapon, a shield and armor through the shared IDroppable type.
            Wares = new List<IDroppable>
            {
                Database.Item(ItemNames.Torch),
                Database.Item(ItemNames.Tonic), 
                Database.Weapon(WeaponNames.Dagger),
                Database.Shield(ShieldNames.SmallShield),
                Database.Armor(ArmorNames.PaddedArmor)
            };

            // The dialog keys are the lookup names, so renaming one separates its text from
            // whatever asks for it.
            AddDialog("Default", new List<string>
            {
                "I've got the wares",
                "you are looking for.",
                "Come take a look!",
            });
            AddDialog("StartTransaction", new List<string>
            {
                "What would you like?"
            });
            AddDialog("StartSellTransaction", new List<string>
            {
                "What would you like",
                "to sell?"
            });
            // %ITEMNAME% and %ITEMCOST% sit in place of fixed values, so one template serves every
            // ware.
            AddDialog("ConfirmPurchase", new List<string>
            {
                "Ah, a",
                "%ITEMNAME%.",
                "That costs",
                "%ITEMCOST% gp.",
                "Would you like this?"
            });
            // Uses the same tokens as ConfirmPurchase, this time for the price offered to the
            // player.
            AddDialog("ConfirmSell", new List<string>
            {
                "Ah, a",
                "%ITEMNAME%.",
                "I'll buy that for",
                "%ITEMCOST% gp.",
                "Is that alright?"
            });
            // Ends with a question, which leaves room for another choice after a failed purchase.
            AddDialog("InsufficientFunds", new List<string>
            {
                "I'm sorry, you don't",
                "have enough for that.",
                "Would you like",
                "something else?"
            });
            AddDialog("ThankYouForPurchase", new List<string>
            {
                "Thank you for your",
                "purchase.",
                "Would you like",
                "anything else?"
            });

            AddDialog("ThankYouForSale", new List<string>
            {
                "Thank you.",
                "Here's your gold.",
                "Would you like",
                "anything else?"
            });
            AddDialog("TooBad", new List<string>
            {
                "Ah, ok.",
                "That's too bad."
            });

        }

        
    }
}
