/*
 * A non-combat item whose Use leaves the target untouched and returns a default result.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Items
{
    public class BetwixtWand : Item
    {
        public BetwixtWand() : base("Betwixt Wand", ItemNames.BetwixtWand)
        {
            Cost = 1;
            Icon = IconNames.BetwixtWand;
            CanUseInCombat = false;
        }

        public override ItemResult Use(ITargetable target)
        {
            // Unlike the healing items, this neither clears AnimationComplete nor resets _elapsed.
            return new ItemResult();
        }
    }
}
