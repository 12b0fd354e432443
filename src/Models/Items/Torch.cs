/*
 * A non-combat item whose Use sets a global torch flag and completes at once.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Items
{
    public class Torch : Item
    {
        public Torch() : base("Torch", ItemNames.Torch)
        {
            Cost = 1;
            Icon = IconNames.Torch01;
            CanUseInCombat = false;
        }

        public override ItemResult Use(ITargetable target)
        {
            // Globals.IsTorchLit is shared state, so the effect outlasts this item.
            Globals.IsTorchLit = true;
            AnimationComplete = true;
            _elapsed = 0d;
            // Unlike MagicKey and Pickaxe, ItemUsed is left unset here.
            return new ItemResult();
        }
    }
}
