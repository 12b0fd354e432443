/*
 * Gives the SkeletonWest enemy the display name Skeleton; everything else comes from Enemy.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class SkeletonWest : Enemy
    {
        public SkeletonWest() : base("Skeleton", EnemyNames.SkeletonWest)
        {
        }
    }
}
