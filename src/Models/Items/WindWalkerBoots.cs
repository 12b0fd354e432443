/*
 * A non-combat item whose Use does nothing to the target and returns an empty result.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Items
{
    public class WindWalkerBoots : Item
    {
        public WindWalkerBoots() : base("Wind Walker Boots", ItemNames.WindwalkerBoots)
        {
            Cost = 1;
            Icon = IconNames.Shoes04;
            CanUseInCombat = false;
        }

        public override ItemResult Use(ITargetable target)
        {
            // AnimationComplete and _elapsed keep whatever values they had before.
            return new ItemResult();
        }
    }
}
