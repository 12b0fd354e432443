/*
 * Gives the SkeletonNorth enemy, shown under the name Skeleton, its own set of battle textures.
 * Stats, drops, sounds and attacks are left as Enemy provides them.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class SkeletonNorth : Enemy
    {
        public SkeletonNorth() : base("Skeleton", EnemyNames.SkeletonNorth)
        {
        }

        public override void LoadContent(ContentManager content)
        {
            // Six assets, one per battle state, are loaded by suffix: full, 75, 50 and 25 percent,
            // dead and win. A missing asset under gfx/Enemies makes ContentManager.Load fail
            // before the remaining states are added.
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_North"));
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_North_75"));
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_North_50"));
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_North_25"));
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_North_Dead"));
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_North_Win"));
        }
    }
}
