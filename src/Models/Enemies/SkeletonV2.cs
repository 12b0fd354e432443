/*
 * Defines a level 3 skeleton variant with its own stats, drops, textures and sounds. Its attack
 * logic matches Skeleton but scales from Attack 5. DoAttack stores its outcome in AttackResult,
 * and PlaySoundAttack reads it afterwards to pick the light or heavy sound, so DoAttack has to
 * come first.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class SkeletonV2 : Enemy
    {
        public SkeletonV2() : base("Skeleton", EnemyNames.SkeletonV2)
        {
            HP = 25;
            MaxHP = 25;
            MP = 0;
            Attack = 5;
            Defense = 13;
            Experience = 5;
            Gold = 15;
            Level = 3;

            // The Database lookups run inside the constructor, so Database must be ready before a
            // SkeletonV2 is created.
            Drops = new Dictionary<IDroppable, int>()
            {
                { Database.Shield(ShieldNames.WoodenShield), 30 },
                { Database.Item(ItemNames.HealingHerb), 10 },
            };
        }

        public override void LoadContent(ContentManager content)
        {
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonV2"));
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonV2_75"));
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonV2_50"));
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonV2_25"));
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonV2_Dead"));
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonV2_Win"));
        }

        public override void PlaySoundGotHit()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.SkeletonHit01);
        }

        public override void PlaySoundAttack()
        {
            // A null AttackResult, before any attack, falls through to the normal sound.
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
            // With Attack 5 the roll plus 10 is compared with the player's Defense. Against
            // Defense 18, a roll of 8 hits and a roll of 7 misses.
            var hit = (Globals.RollD20() + Attack + Attack) >= player.Defense;
            var damage = 0;
            var attackType = AttackType.Normal;

            if (hit)
            {
                // A roll below 16 gives 1 to 4 damage, because Random.Next excludes its upper
                // bound. Any other roll gives the Variation1 blow of 4 to 8 damage.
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

            // A miss still yields a result, with damage 0 and the Normal type, which
            // PlaySoundAttack treats as a normal attack.
            AttackResult = new AttackResult() { Damage = damage, AttackType = attackType };
            return AttackResult;
        }
    }
}
