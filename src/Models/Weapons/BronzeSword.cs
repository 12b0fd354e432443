/*
 * Bronze Sword weapon: cost 50, power 8, critical 19, with its own inventory and UI icons. Its
 * attack plays the shared Sword01 effect.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Models.Weapons
{
    public class BronzeSword : Weapon
    {
        public BronzeSword() : base("Bronze Sword", WeaponNames.BronzeSword)
        {
            
            Cost = 50;
            Power = 8;
            Icon = IconNames.BronzeSword;
            Critical = 19;
            UIIcon = UIIcons.BronzeSword;

        }
        public override void PlaySoundAttack()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Sword01);
            
        }
    }
}
