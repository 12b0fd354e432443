/*
 * Shield item "Large Shield" with defense 3, cost 0 and the Wood03 icon.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Shields
{
    public class LargeShield : Shield
    {
        public LargeShield() : base("Large Shield", ShieldNames.LargeShield)
        {
            Cost = 0;
            Defense = 3;
            Icon = IconNames.Wood03;
        }
    }
}
