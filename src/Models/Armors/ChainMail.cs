/*
 * Defines Chain Mail at 300 for 5 defense, between Leather Armor's 75 for 3 and Half Plate's 1000
 * for 8.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Armors
{
    public class ChainMail : Armor
    {
        public ChainMail () : base("Chain Mail", ArmorNames.ChainMail)
        {
            Cost = 300;
            Defense = 5;
            Icon = IconNames.ChainMail;
        }
    }
}
