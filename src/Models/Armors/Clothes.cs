/*
 * Defines basic Clothes worth 5 with 1 defense, the lowest defense of these armors, and flagged so
 * it cannot be sold.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Armors
{
    public class Clothes : Armor
    {
        public Clothes() : base("Clothes", ArmorNames.Clothes)
        {
            Cost = 5;
            Defense = 1;
            Icon = IconNames.Clothing01;                     
            CanSell = false;
        }
    }
}
