/*
 * Crude Dagger weapon: cost 5, power 2, critical 20, the Fang inventory icon and its own UI icon.
 * Its attack plays the shared Sword01 effect.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Models.Weapons
{
    public class CrudeDagger : Weapon
    {
        public CrudeDagger() : base("Crude Dagger", WeaponNames.CrudeDagger)
        {
            Cost = 5;
            Power = 2;
            Icon = IconNames.Fang;
            Critical = 20;
            UIIcon = UIIcons.CrudeDagger;

        }
        public override void PlaySoundAttack()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Sword01);
            
        }
    }
}
