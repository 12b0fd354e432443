/*
 * Shares its display name with DemonPrinceOfDremor but uses the DemonPrince3 key. It sets the same
 * six stats, leaves MaxHP unset, and overrides nothing from Enemy.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class DemonPrinceOfDremorPhase3 : Enemy
    {
        public DemonPrinceOfDremorPhase3() : base("Demon Prince of Dremor", EnemyNames.DemonPrince3)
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
