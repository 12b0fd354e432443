/*
 * Defines the North Wind - Boreas enemy. It sets HP, MP, Attack, Defense, Experience and Gold but
 * not MaxHP, and overrides nothing else.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class NorthWindBoreas : Enemy
    {
        public NorthWindBoreas() : base("North Wind - Boreas", EnemyNames.NorthWindBoreas)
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
