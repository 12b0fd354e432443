/*
 * Copper Sword weapon: cost 10, power 5, critical 19, with its own inventory and UI icons. Its
 * attack plays the shared Sword01 effect.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Models.Weapons
{
    public class CopperSword : Weapon
    {
        public CopperSword() : base("Copper Sword", WeaponNames.CopperSword)
        {
            
            Cost = 10;
            Power = 5;
            Icon = IconNames.CopperSword;
            Critical = 19;
            UIIcon = UIIcons.CopperSword;

        }
        public override void PlaySoundAttack()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Sword01);
            
        }
    }
}
