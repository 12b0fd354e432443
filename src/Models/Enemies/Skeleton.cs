/*
 * Defines a level 4 skeleton battle enemy with fixed stats, two drops, six battle-state textures,
 * its own sounds and its own attack roll. DoAttack decides the hit and the damage, then stores the
 * outcome in AttackResult. PlaySoundAttack reads that field afterwards to choose between the light
 * and the heavy swing sound, so DoAttack must run first for the sound to match the blow.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class Skeleton : Enemy
    {
        public Skeleton() : base("Skeleton", EnemyNames.Skeleton)
        {
            HP = 30;
            MaxHP = 30;
            MP = 0;
            Attack = 6;
            Defense = 13;
            Experience = 7;
            Gold = 15;
            Level = 4;

            // Database.Weapon and Database.Item are called while the object is constructed, so
            // Database must be usable before any Skeleton is created.
            Drops = new Dictionary<IDroppable, int>()
            {
                { Database.Weapon(WeaponNames.CopperSword), 5 },
                { Database.Item(ItemNames.HealingHerb), 10 },
            };
        }

        public override void LoadContent(ContentManager content)
        {
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton"));
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_75"));
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_50"));
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_25"));
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_Dead"));
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/Skeleton_Win"));
        }

        public override void PlaySoundGotHit()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.SkeletonHit01);
        }

        public override void PlaySoundAttack()
        {
            // Before the first DoAttack, AttackResult is null and the normal attack sound plays.
            if (AttackResult != null && AttackResult.AttackType == AttackType.Variation1)
            {
                Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.SkeletonAttack02);
                return;
            }

            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.SkeletonAttack01);
        }

        public override void PlaySoundMiss()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.SkeletonMiss01);
        }

        public override void PlaySoundDie()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.SkeletonDie);
        }

        public override AttackResult DoAttack()
        {
            var player = Globals.Player;
            // The hit test adds Attack twice to one roll. With Attack 6, a roll of 5 gives 17,
            // which hits a player Defense of 17 but not one of 18.
            var hit = (Globals.RollD20() + Attack + Attack) >= player.Defense;
            var damage = 0;
            var attackType = AttackType.Normal;

            if (hit)
            {
                // A roll below 16 gives a light blow of 1 to Attack minus 1 (1 to 5 here), because
                // Random.Next excludes its upper bound. Any other roll gives the heavy Variation1
                // blow of 4 to Attack plus 3 (4 to 9).
                if (Globals.RollD20() < 16)
                {
                    damage = Globals.Random.Next(1, Attack);
                }
                else
                {
                    damage = Globals.Random.Next(4, Attack + 4);
                    attackType = AttackType.Variation1;
                }
            }

            // A miss still produces a result, with damage 0 and the Normal type.
            AttackResult = new AttackResult() { Damage = damage, AttackType = attackType };
            return AttackResult;
        }
    }
}
