using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Items
{
    public class NorthWindSigil : Item
    {
        public NorthWindSigil() : base("North Wind Sigil", ItemNames.NorthWindSigil)
        {
            Cost = 1;
            Icon = IconNames.NorthWindSigil;
            CanUseInCombat = false;
        }

        public override ItemResult Use(ITargetable target)
        {
            return new ItemResult();
        }
    }
}
