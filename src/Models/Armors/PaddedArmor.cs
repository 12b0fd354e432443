/*
 * Defines Padded Armor at cost 75 and defense 2; it is the reward in the chest on the second mine
 * map.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Armors
{
    public class PaddedArmor : Armor
    {
        public PaddedArmor() : base("Padded Armor", ArmorNames.PaddedArmor)
        {
            Cost = 75;
            Defense = 2;
            Icon = IconNames.Clothing02;
        }
    }
}
