/*
 * Gives the SkeletonSouth enemy the display name Skeleton; everything else comes from Enemy.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class SkeletonSouth : Enemy
    {
        public SkeletonSouth() : base("Skeleton", EnemyNames.SkeletonSouth)
        {
        }
    }
}
