/*
 * Gives the Wildcat enemy six battle-state textures and nothing else. Stats, drops, sounds and
 * attacks are left as Enemy provides them.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class Wildcat : Enemy
    {
        public Wildcat() : base("Wildcat", EnemyNames.Wildcat)
        {
        }

        public override void LoadContent(ContentManager content)
        {
            // Each battle state is tied to the Wildcat asset with the matching suffix: full, 75,
            // 50 and 25 percent, dead and win. All six must exist under gfx/Enemies for
            // ContentManager.Load to succeed.
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Wildcat"));
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Wildcat_75"));
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Wildcat_50"));
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Wildcat_25"));
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Wildcat_Dead"));
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Wildcat_Win"));
        }

    }
}
