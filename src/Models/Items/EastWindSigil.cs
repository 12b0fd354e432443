/*
 * A non-combat item whose Use changes nothing on the target and hands back an empty result.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Items
{
    public class EastWindSigil : Item
    {
        public EastWindSigil() : base("East Wind Sigil", ItemNames.EastWindSigil)
        {
            Cost = 1;
            Icon = IconNames.EastWindSigil;
            CanUseInCombat = false;
        }

        public override ItemResult Use(ITargetable target)
        {
            // AnimationComplete and _elapsed are left as they are, unlike the healing items.
            return new ItemResult();
        }
    }
}
