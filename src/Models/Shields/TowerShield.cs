/*
 * Shield item "Tower Shield" with defense 5, cost 0 and the Metal03 icon.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Shields
{
    public class TowerShield : Shield
    {
        public TowerShield() : base("Tower Shield", ShieldNames.TowerShield)
        {
            Cost = 0;
            Defense = 5;
            Icon = IconNames.Metal03;
        }
    }
}
