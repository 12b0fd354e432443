/*
 * Defines a fixed enemy whose combat stats and rewards are small constants, each set once in the
 * constructor.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class Banshee : Enemy
    {
        public Banshee() : base("Banshee", EnemyNames.Banshee)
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
