/*
 * Defines a rat enemy with low Attack, a two-entry loot table, rat textures and sounds, and an
 * attack roll. DoAttack stores its outcome in AttackResult, and PlaySoundAttack reads that field
 * afterwards. DoAttack must therefore run first for the critical attack sound to play.
 */
using System;
using System.Collections.Generic;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class BeachRat : Enemy
    {
        /// <summary>
        /// Reuses the display name "Rat" that the Rat class also uses, but with the BeachRat key,
        /// Attack 2, Defense 8 and Level 99.
        /// </summary>
        public BeachRat() : base("Rat", EnemyNames.BeachRat)
        {
            HP = 12;
            MaxHP = 12;
            MP = 0;
            Attack = 2;
            Defense = 8;
            Experience = 4;
            Gold = 5;
            Level = 99;

            // Dictionary.Add runs for each initializer entry, so the dagger and the herb must be
            // different keys or construction throws.
            Drops = new Dictionary<IDroppable, int>() {
                { Database.Weapon(WeaponNames.CrudeDagger), 30 },
                { Database.Item(ItemNames.HealingHerb), 10 } };
        }



        /// <summary>
        /// Loads the same Rat asset names as the Rat class, one per battle state.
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
        /// Variation1 (a critical) plays the second attack sound. Normal, or a null AttackResult,
        /// plays the first.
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

            // With Attack 2, a hit needs roll + 4 >= player Defense, so a roll of 10 hits Defense
            // 14 but not Defense 15.
            if (hit)
            {
                // roll a crit if 18 or higher
                if (Globals.RollD20() < 18) damage = Globals.Random.Next(1, Attack);
                else
                {
                    // Next excludes its upper bound, so a normal hit always deals 1 (Next(1, 2))
                    // and a critical deals 3 or 4 (Next(3, 5)).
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
