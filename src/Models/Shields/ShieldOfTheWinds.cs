/*
 * Shield item "Shield of the Winds" with defense 21, cost 0 and its own icon; it cannot be sold.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Shields
{
    public class ShieldOfTheWinds : Shield
    {
        public ShieldOfTheWinds() : base("Shield of the Winds", ShieldNames.ShieldOfTheWinds)
        {
            Cost = 0;
            Defense = 21;
            Icon = IconNames.ShieldOfTheWinds;
            CanSell = false;
        }
    }
}
