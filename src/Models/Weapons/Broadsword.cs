/*
 * Broadsword weapon: cost 500, power 21, critical 18, the Sword012 inventory icon and the
 * BroadSword UI icon. Its attack plays the shared Sword01 effect.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Models.Weapons
{
    public class Broadsword : Weapon
    {
        public Broadsword() : base("Broadsword", WeaponNames.Broadsword)
        {
            
            Cost = 500;
            Power = 21;
            Icon = IconNames.Sword012;
            Critical = 18;
            UIIcon = UIIcons.BroadSword;

        }
        public override void PlaySoundAttack()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Sword01);
            
        }
    }
}
