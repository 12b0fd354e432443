/*
 * Defines Half Plate armor at 1000 for 8 defense, above Chain Mail's 300 for 5.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Armors
{
    public class HalfPlateArmor : Armor
    {
        public HalfPlateArmor() : base("Half Plate", ArmorNames.HalfPlateArmor)
        {
            Cost = 1000;
            Defense = 8;
            Icon = IconNames.Armor04;
        }
    }
}
