/*
 * Defines Full Plate armor at 2500 for 13 defense, a step above Half Plate's 1000 for 8.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Armors
{
    public class FullPlateArmor : Armor
    {
        public FullPlateArmor() : base("Full Plate", ArmorNames.FullPlateArmor)
        {
            Cost = 2500;
            Defense = 13;
            Icon = IconNames.Armour02;
        }
    }
}
