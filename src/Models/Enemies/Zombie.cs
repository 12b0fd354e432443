/*
 * Defines the Zombie enemy with small flat stats set in its constructor and six battle-state
 * textures. Sounds, drops and attacks stay as Enemy provides them.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    /// <summary>
    /// Placeholder stats; starts at full health, since HP equals MaxHP.
    /// </summary>
    public class Zombie : Enemy
    {
        public Zombie() : base("Zombie", EnemyNames.Zombie)
        {
            // MaxHP 10 is the base for any health fraction, so at 5 HP the zombie is at exactly
            // half.
            HP = 10;
            MaxHP = 10;
            MP = 10;
            Attack = 2;
            Defense = 2;
            Experience = 2;
            Gold = 2;
        }

        public override void LoadContent(ContentManager content)
        {
            // Each battle state is tied to the Zombie asset with the matching suffix: full health,
            // the 75, 50 and 25 percent stages, dead and winning. All six assets under gfx/Enemies
            // must exist for ContentManager.Load to succeed.
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Zombie"));
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Zombie_75"));
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Zombie_50"));
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Zombie_25"));
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Zombie_Dead"));
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Zombie_Win"));
        }
    }
}
