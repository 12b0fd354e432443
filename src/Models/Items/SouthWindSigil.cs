using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Items
{
    /// <summary>
    /// Sigil item that costs 1 and has no effect when used.
    /// </summary>
    public class SouthWindSigil : Item
    {
        public SouthWindSigil() : base("South Wind Sigil", ItemNames.SouthWindSigil)
        {
            Cost = 1;
            Icon = IconNames.SouthWindSigil;
            CanUseInCombat = false;
        }

        public override ItemResult Use(ITargetable target)
        {
            return new ItemResult();
        }
    }
}
