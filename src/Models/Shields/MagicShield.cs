/*
 * Shield item "Magic Shield" with defense 13, cost 0 and the Gold01 icon.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Shields
{
    public class MagicShield : Shield
    {
        public MagicShield() : base("Magic Shield", ShieldNames.MagicShield)
        {
            Cost = 0;
            Defense = 13;
            Icon = IconNames.Gold01;
        }
    }
}
