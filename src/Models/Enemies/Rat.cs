/*
 * Defines the Rat enemy's stats, loot, textures and sounds, and its attack roll. DoAttack writes
 * its outcome to AttackResult, and PlaySoundAttack reads that field to pick the critical or the
 * normal attack sound. DoAttack must therefore run before PlaySoundAttack.
 */
using System;
using System.Collections.Generic;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class Rat : Enemy
    {
        /// <summary>
        /// Same display name and drops as BeachRat, but with Attack 4, Defense 14 and Level 2.
        /// </summary>
        public Rat() : base("Rat", EnemyNames.Rat)
        {
            HP = 12;
            MaxHP = 12;
            MP = 0;
            Attack = 4;
            Defense = 14;
            Experience = 4;
            Gold = 5;
            Level = 2;

            // Each initializer entry goes through Dictionary.Add, so the dagger and the herb must
            // be different keys or the constructor throws.
            Drops = new Dictionary<IDroppable, int>() {
                { Database.Weapon(WeaponNames.CrudeDagger), 30 },
                { Database.Item(ItemNames.HealingHerb), 10 } };
        }

        

        /// <summary>
        /// One asset per battle state, named "Rat" plus a suffix such as _75 or _Dead.
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            // what textures are there?
            // 1. start
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Rat"));
            // 2. 75 percent
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Rat_75"));
            // 3. 50 percent
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Rat_50"));
            // 4. 25 percent
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Rat_25"));
            // 5. dead
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Rat_Dead"));
            // 6. win
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Rat_Win"));
        }

        public override void PlaySoundGotHit()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.RatHit01);
        }

        /// <summary>
        /// Variation1 (a critical) plays the second attack sound. Normal, or a null AttackResult
        /// before the first attack, plays the first.
        /// </summary>
        public override void PlaySoundAttack()
        {
            if (AttackResult != null && AttackResult.AttackType == AttackType.Variation1) Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.RatAttack02);
            else Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.RatAttack01);
        }

        public override void PlaySoundMiss()
        {
            // the enemy miss sound
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.RatMiss01);
        }

        public override void PlaySoundDie()
        {
            // the rat death sound
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.RatDie);
        }

        public override AttackResult DoAttack()
        {
            // get the player's stats
            var player = Globals.Player;

            // determine if the attack hit
            bool hit = (Globals.RollD20() + Attack + Attack) >= player.Defense;

            // roll out the damage
            int damage = 0;
            var attackType = AttackType.Normal;

            // With Attack 4, a hit needs roll + 8 >= player Defense, so a roll of 10 hits Defense
            // 18 but not Defense 19.
            if (hit)
            {
                // roll a crit if 18 or higher
                if (Globals.RollD20() < 18) damage = Globals.Random.Next(1, Attack);
                else
                {
                    // Next excludes its upper bound, so normal hits deal 1 to 3 (Next(1, 4)) and
                    // criticals deal 3 to 6 (Next(3, 7)).
                    damage = Globals.Random.Next(3, Attack + 3);
                    attackType = AttackType.Variation1;
                }
            }

            // return the result
            AttackResult = new AttackResult { Damage = damage, AttackType = attackType };
            // Stored on the instance so PlaySoundAttack can read it after this call returns.
            return AttackResult;
        }
    }
}
