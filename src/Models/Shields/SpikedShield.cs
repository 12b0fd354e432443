/*
 * Shield item "Spiked Shield" with defense 8, cost 0 and the Bones03 icon.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Shields
{
    public class SpikedShield : Shield
    {
        public SpikedShield() : base("Spiked Shield", ShieldNames.SpikedShield)
        {
            Cost = 0;
            Defense = 8;
            Icon = IconNames.Bones03;
        }
    }
}
