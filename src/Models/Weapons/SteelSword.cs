/*
 * Steel Sword weapon: cost 150, power 13, critical 18, the Sword008 inventory icon and the
 * SteelSword UI icon. Its attack plays the shared Sword01 effect.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Models.Weapons
{
    public class SteelSword : Weapon
    {
        public SteelSword() : base("Steel Sword", WeaponNames.SteelSword)
        {
            
            Cost = 150;
            Power = 13;
            Icon = IconNames.Sword008;
            Critical = 18;
            UIIcon = UIIcons.SteelSword;

        }
        public override void PlaySoundAttack()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Sword01);
            
        }
    }
}
