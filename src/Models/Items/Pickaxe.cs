/*
 * A key item that can't be sold or used from the menu or in combat. Its Use plays a sound effect
 * and finishes at once.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Items
{
    public class Pickaxe : Item
    {
        public Pickaxe() : base("Pickaxe", ItemNames.Pickaxe)
        {
            Cost = 2;
            KeyItem = true;
            Icon = IconNames.Pickaxe;
            CanUseInCombat = false;
            CanUseFromMenu = false;
            CanSell = false;
        }
        public override ItemResult Use(ITargetable target)
        {
            // There is no particle effect, so the animation is marked done immediately.
            AnimationComplete = true;
            _elapsed = 0d;
            // The sound plays through the shared Database.AudioManager on each use.
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Pickaxe);
            return new ItemResult
            {
                ItemUsed = this
            };
        }
    }
}
