/*
 * The bare-handed weapon: free, power 1, critical 20, cannot be sold. It is the only weapon here
 * whose attack plays Fist01 rather than Sword01.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Models.Weapons
{
    public class Fist : Weapon
    {
        public Fist() : base("Fist", WeaponNames.Fist)
        {
            Cost = 0;
            Power = 1;
            Icon = IconNames.Fist001;
            Critical = 20;
            CanSell = false;
            UIIcon = UIIcons.Fist;

        }
        public override void PlaySoundAttack()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Fist01);
            
        }
    }
}
