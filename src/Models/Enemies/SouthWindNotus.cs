/*
 * Sets the South Wind - Notus display name and small flat stats; everything else stays as Enemy
 * leaves it.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class SouthWindNotus : Enemy
    {
        public SouthWindNotus() : base("South Wind - Notus", EnemyNames.SouthWindNotus)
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
