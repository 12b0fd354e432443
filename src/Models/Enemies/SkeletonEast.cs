/*
 * Gives the SkeletonEast enemy, shown under the name Skeleton, its own set of battle textures.
 * Stats, drops, sounds and attacks are left as Enemy provides them.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class SkeletonEast : Enemy
    {
        public SkeletonEast() : base("Skeleton", EnemyNames.SkeletonEast)
        {
        }

        public override void LoadContent(ContentManager content)
        {
            // Each battle state is tied to the asset path with the matching suffix: full health,
            // the 75, 50 and 25 percent stages, dead and winning. Each of the six assets must
            // exist under gfx/Enemies for ContentManager.Load to succeed.
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_East"));
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_East_75"));
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_East_50"));
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_East_25"));
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_East_Dead"));
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_East_Win"));
        }
    }
}
