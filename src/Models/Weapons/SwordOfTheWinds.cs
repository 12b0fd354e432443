/*
 * Sword of the Winds weapon: cost 10000, power 55, critical 16, and it cannot be sold. It has its
 * own inventory and UI icons, and its attack plays the shared Sword01 effect.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Models.Weapons
{
    public class SwordOfTheWinds : Weapon
    {
        public SwordOfTheWinds() : base("Sword of the Winds", WeaponNames.SwordOfTheWinds)
        {
            
            Cost = 10000;
            Power = 55;
            Icon = IconNames.Sword;
            Critical = 16;
            CanSell = false;
            UIIcon = UIIcons.SwordOfTheWinds;

        }
        public override void PlaySoundAttack()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Sword01);
            
        }
    }
}
