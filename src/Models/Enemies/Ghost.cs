/*
 * Defines the Ghost enemy. The constructor sets its stats with HP equal to MaxHP, and LoadContent
 * registers one texture per battle state. Sounds and attacks come from Enemy.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class Ghost : Enemy
    {
        /// <summary>
        /// HP and MaxHP are both 10, so the ghost starts unhurt.
        /// </summary>
        public Ghost() : base("Ghost", EnemyNames.Ghost)
        {
            HP = 10;
            MaxHP = 10;
            MP = 10;
            Attack = 2;
            Defense = 2;
            Experience = 2;
            Gold = 2;
        }

        /// <summary>
        /// Each state gets "Ghost" plus its suffix, for example Ghost_75 for Percent75 and
        /// Ghost_Win for Win. Full uses the bare name.
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            // what textures are there?
            // 1. start
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Ghost"));
            // 2. 75 percent
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Ghost_75"));
            // 3. 50 percent
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Ghost_50"));
            // 4. 25 percent
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Ghost_25"));
            // 5. dead
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Ghost_Dead"));
            // 6. win
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Ghost_Win"));
        }
    }
}
