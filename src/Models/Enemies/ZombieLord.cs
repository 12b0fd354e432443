/*
 * Sets the Zombie Lord display name and small flat stats; everything else stays as Enemy leaves
 * it.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class ZombieLord : Enemy
    {
        public ZombieLord() : base("Zombie Lord", EnemyNames.ZombieLord)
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
