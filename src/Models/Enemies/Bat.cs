/*
 * Defines the Bat enemy's stats, loot, textures and sounds, and its attack roll. DoAttack stores
 * its outcome in AttackResult, and PlaySoundAttack reads that field to choose between two attack
 * sounds. DoAttack therefore has to run before PlaySoundAttack for a critical to get its own
 * sound.
 */
using System;
using System.Collections.Generic;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class Bat : Enemy
    {
        /// <summary>
        /// Passes the display name and the EnemyNames key to Enemy, then sets the stats. HP equals
        /// MaxHP, so the bat starts unhurt.
        /// </summary>
        public Bat() : base("Bat", EnemyNames.Bat)
        {
            HP = 6;
            MaxHP = 6;
            MP = 0;
            Attack = 3;
            Defense = 6;
            Experience = 2;
            Gold = 3;
            Level = 1;

            Drops = new Dictionary<IDroppable, int>() {
                { Database.Weapon(WeaponNames.CrudeDagger), 20 } };

            FlavorText = "Once they were run of the mill, but now they are bigger than dogs.";
        }

        /// <summary>
        /// Keys each of six EnemyBattleStates to its own asset under gfx/Enemies.
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            // what textures are there?
            // 1. start
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bat"));
            // 2. 75 percent
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bat_75"));
            // 3. 50 percent
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bat_50"));
            // 4. 25 percent
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bat_25"));
            // 5. dead
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bat_Dead"));
            // 6. win
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Bat_Win"));
        }

        public override void PlaySoundGotHit()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.BatHit01);
        }

        /// <summary>
        /// A Variation1 result plays the second attack sound. A Normal result, or no result before
        /// the first DoAttack, plays the first.
        /// </summary>
        public override void PlaySoundAttack()
        {
            if (AttackResult != null && AttackResult.AttackType == AttackType.Variation1) Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.BatAttack02);
            else Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.BatAttack01);
        }

        public override void PlaySoundMiss()
        {
            // the enemy miss sound
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.BatMiss01);
        }

        public override void PlaySoundDie()
        {
            // the bat death sound
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.BatDie);
        }

        public override AttackResult DoAttack()
        {
            // get the player's stats
            var player = Globals.Player;

            // determine if the attack hit
            bool hit = (Globals.RollD20() + Attack + Attack) >= player.Defense;

            // roll out the damage
            int damage = 0;
            // A miss leaves damage at 0 and the type at Normal.
            var attackType = AttackType.Normal;

            // With Attack 3, a hit needs roll + 6 >= player Defense, so a roll of 10 hits Defense
            // 16 but not Defense 17.
            if (hit)
            {
                // roll a crit if 18 or higher
                if (Globals.RollD20() < 18) damage = Globals.Random.Next(1, Attack);
                else
                {
                    // Random.Next excludes its upper bound, so a normal hit deals 1 or 2 (Next(1,
                    // 3)) and a critical deals 2 to 4 (Next(2, 5)).
                    damage = Globals.Random.Next(2, Attack + 2);
                    attackType = AttackType.Variation1;
                }
            }

            // return the result
            AttackResult = new AttackResult { Damage = damage, AttackType = attackType };
            // Kept on the instance because PlaySoundAttack reads it after this call returns.
            return AttackResult;
        }
    }
}
