/*
 * Defines Leather Armor at cost 75 for 3 defense, one more than Padded Armor at the same price.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Armors
{
    public class LeatherArmor : Armor
    {
        public LeatherArmor() : base("Leather Armor", ArmorNames.LeatherArmor)
        {
            Cost = 75;
            Defense = 3;
            Icon = IconNames.Armour01;
        }
    }
}
