/*
 * A key item that is hidden from both the menu and combat. Its Use finishes at once and reports
 * only itself as the item used.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Items
{
    public class MagicKey : Item
    {
        public MagicKey() : base("Magic Key", ItemNames.MagicKey)
        {
            Cost = 15;
            Icon = IconNames.Key01;
            CanUseFromMenu = false;
            CanUseInCombat = false;
        }

        public override ItemResult Use(ITargetable target)
        {
            // Marking the animation complete at once means anything waiting on it can go on
            // without an Update cycle.
            AnimationComplete = true;
            _elapsed = 0d;
            return new ItemResult
            {
                ItemUsed = this
            };
        }
    }
}
