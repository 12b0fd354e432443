/*
 * Defines the East Wind - Eurus enemy. The constructor sets its stats, and LoadContent maps six
 * battle states to textures. Sounds and attacks are left to Enemy.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class EastWindEurus : Enemy
    {
        /// <summary>
        /// Sets HP but not MaxHP, so MaxHP keeps whatever value Enemy's constructor gives it.
        /// </summary>
        public EastWindEurus() : base("East Wind - Eurus", EnemyNames.EastWindEurus)
        {
            HP = 10;
            MP = 10;
            Attack = 2;
            Defense = 2;
            Experience = 2;
            Gold = 2;
        }

        /// <summary>
        /// The display name has spaces and a dash, but the asset names use East_Wind_Eurus plus a
        /// state suffix, such as East_Wind_Eurus_25 for Percent25.
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            // what textures are there?
            // 1. start
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/East_Wind_Eurus"));
            // 2. 75 percent
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/East_Wind_Eurus_75"));
            // 3. 50 percent
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/East_Wind_Eurus_50"));
            // 4. 25 percent
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/East_Wind_Eurus_25"));
            // 5. dead
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/East_Wind_Eurus_Dead"));
            // 6. win
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/East_Wind_Eurus_Win"));
        }


    }
}
