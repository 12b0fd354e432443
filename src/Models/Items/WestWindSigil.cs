/*
 * A non-combat item whose Use returns an empty result and affects nothing.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Items
{
    public class WestWindSigil : Item
    {
        public WestWindSigil() : base("West Wind Sigil", ItemNames.WestWindSigil)
        {
            Cost = 1;
            Icon = IconNames.WestWindSigil;
            CanUseInCombat = false;
        }

        public override ItemResult Use(ITargetable target)
        {
            // The animation fields are untouched, unlike the healing items, which reset them on
            // use.
            return new ItemResult();
        }
    }
}
