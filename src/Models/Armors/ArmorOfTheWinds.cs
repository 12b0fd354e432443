/*
 * Defines the unsellable Armor of the Winds, which has the same 7700 cost as MagicArmor but 34
 * defense against its 21.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Armors
{
    public class ArmorOfTheWinds : Armor
    {
        public ArmorOfTheWinds() : base("Armor of the Winds", ArmorNames.ArmorOfTheWinds)
        {
            Cost = 7700;
            Defense = 34;
            Icon = IconNames.ArmorOfTheWinds;
            CanSell = false;
        }
    }
}
