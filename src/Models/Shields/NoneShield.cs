/*
 * Item for an empty shield slot: zero cost and defense, the NoShield icon, and it cannot be sold.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Shields
{
    public class NoneShield : Shield
    {
        public NoneShield() : base("No Shield", ShieldNames.None)
        {
            Cost = 0;
            Defense = 0;
            Icon = IconNames.NoShield;
            CanSell = false;
        }
    }
}
