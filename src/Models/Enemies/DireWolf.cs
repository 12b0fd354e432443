/*
 * Defines the Dire Wolf enemy with HP equal to MaxHP at 10. It overrides no textures, sounds or
 * attack, so Enemy supplies them.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class DireWolf : Enemy
    {
        public DireWolf() : base("Dire Wolf", EnemyNames.DireWolf)
        {
            HP = 10;
            MaxHP = 10;
            MP = 10;
            Attack = 2;
            Defense = 2;
            Experience = 2;
            Gold = 2;
        }

        
    }
}
