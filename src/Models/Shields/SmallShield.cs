/*
 * Shield item "Small Shield" with defense 2, cost 50 and the Wood02 icon.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Shields
{
    public class SmallShield : Shield
    {
        public SmallShield() : base("Small Shield", ShieldNames.SmallShield)
        {
            Cost = 50;
            Defense = 2;
            Icon = IconNames.Wood02;
        }
    }
}
