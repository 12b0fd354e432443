/*
 * Defines the Kraken enemy. Its constructor only passes the display name and key to Enemy.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class Kraken : Enemy
    {
        public Kraken() : base("Kraken", EnemyNames.Kraken)
        {
            
        }

        
    }
}
