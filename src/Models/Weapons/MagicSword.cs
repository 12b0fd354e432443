/*
 * Magic Sword weapon: cost 2500, power 34, critical 17, the Sword10 inventory icon and the
 * MagicSword UI icon. Its attack plays the shared Sword01 effect.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Models.Weapons
{
    public class MagicSword : Weapon
    {
        public MagicSword() : base("Magic Sword", WeaponNames.MagicSword)
        {
            
            Cost = 2500;
            Power = 34;
            Icon = IconNames.Sword10;
            Critical = 17;
            UIIcon = UIIcons.MagicSword;

        }
        public override void PlaySoundAttack()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Sword01);
            
        }
    }
}
