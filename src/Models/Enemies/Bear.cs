/*
 * Defines the Bear enemy. The constructor sets its base stats, and LoadContent maps six battle
 * states to Bear textures under gfx/Enemies. It overrides no sound or attack method, so Enemy
 * supplies those.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class Bear : Enemy
    {
        /// <summary>
        /// HP equals MaxHP, so the bear starts unhurt. MP is 10, where Bat and Rat have 0.
        /// </summary>
        public Bear() : base("Bear", EnemyNames.Bear)
        {
            // Unlike Bat and Rat, Level and Drops are not set here.
            HP = 10;
            MaxHP = 10;
            MP = 10;
            Attack = 2;
            Defense = 2;
            Experience = 2;
            Gold = 2;
        }

        /// <summary>
        /// Each asset name is the base name plus a state suffix, for example Bear_50 for Percent50
        /// and Bear_Dead for Dead.
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            // what textures are there?
            // 1. start
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bear"));
            // 2. 75 percent
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bear_75"));
            // 3. 50 percent
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bear_50"));
            // 4. 25 percent
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bear_25"));
            // 5. dead
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bear_Dead"));
            // 6. win
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bear_Win"));
        }
    }
}
