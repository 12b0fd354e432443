/*
 * Defines Magic Armor at cost 7700 for 21 defense. Unlike Armor of the Winds at the same price, it
 * does not set CanSell to false.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Armors
{
    public class MagicArmor : Armor
    {
        public MagicArmor() : base("Magic Armor", ArmorNames.MagicArmor)
        {
            Cost = 7700;
            Defense = 21;
            Icon = IconNames.Armor05;
        }
    }
}
