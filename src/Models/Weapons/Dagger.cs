/*
 * Dagger weapon: cost 25, power 3, critical 20, the Dagger006 inventory icon and the Dagger UI
 * icon. Its attack plays the shared Sword01 effect.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Models.Weapons
{
    public class Dagger : Weapon
    {
        public Dagger() : base("Dagger", WeaponNames.Dagger)
        {
            Cost = 25;
            Power = 3;
            Icon = IconNames.Dagger006;
            Critical = 20;
            UIIcon = UIIcons.Dagger;

        }
        public override void PlaySoundAttack()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Sword01);
            
        }
    }
}
