/*
 * Defines the Demonic Wolf enemy. It sets HP, MP, Attack, Defense, Experience and Gold but not
 * MaxHP, and leaves textures, sounds and attacks to Enemy.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class DemonicWolf : Enemy
    {
        public DemonicWolf() : base("Demonic Wolf", EnemyNames.DemonicWolf)
        {
            HP = 10;
            MP = 10;
            Attack = 2;
            Defense = 2;
            Experience = 2;
            Gold = 2;
        }

        
    }
}
