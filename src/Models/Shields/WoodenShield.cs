/*
 * Shield item "Wooden Shield" with defense 1, cost 0 and the SigilShield icon; it cannot be sold.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Shields
{
    public class WoodenShield : Shield
    {
        public WoodenShield() : base("Wooden Shield", ShieldNames.WoodenShield)
        {
            Cost = 0;
            Defense = 1;
            Icon = IconNames.SigilShield;
            CanSell = false;
        }
    }
}
