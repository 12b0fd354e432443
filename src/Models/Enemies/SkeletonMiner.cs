/*
 * Defines the Skeleton Miner enemy. It fights with a light blow until its HP falls below half,
 * then may switch to a heavier pickaxe strike that plays an animation from Database. DoAttack
 * records its outcome in AttackResult, and PlaySoundAttack, UpdateAttack and DrawAttack read that
 * field afterwards. The battle loop must therefore call DoAttack first for the sound and the
 * animation to match the strike.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Models.Enemies
{
    public class SkeletonMiner : Enemy
    {
        /// <summary>
        /// The animation is looked up in Database.Animations on every access, so the PickaxeAttack
        /// entry must be present. Each SkeletonMiner works on whatever object is stored under that
        /// key.
        /// </summary>
        private ElysiumSkies.Common.Animation.Animation _pickaxeAttack
        {
            get
            {
                return Database.Animations[AnimationNames.PickaxeAttack];
            }
        }

        public SkeletonMiner() : base("Skeleton Miner", EnemyNames.SkeletonMiner)
        {
            HP = 50;
            MaxHP = 50;
            MP = 0;
            Attack = 8;
            Defense = 16;
            Experience = 15;
            Gold = 50;
            Level = 99;

            Drops = new Dictionary<IDroppable, int>()
            {
                { Database.Item(ItemNames.HealingHerb), 10 },
            };
        }

        public override void LoadContent(ContentManager content)
        {
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonMiner"));
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonMiner_75"));
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonMiner_50"));
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonMiner_25"));
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonMiner_Dead"));
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/SkeletonMiner_Win"));
        }

        public override void PlaySoundGotHit()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.SkeletonHit01);
        }

        public override void PlaySoundAttack()
        {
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
            // This is the same hit test as the other skeletons. With Attack 8 the roll plus 16
            // must reach the player's Defense, so a Defense of 20 needs a roll of 4 or more.
            var hit = (Globals.RollD20() + Attack + Attack) >= player.Defense;
            var damage = 0;
            var attackType = AttackType.Normal;

            if (hit)
            {
                // The heavy strike needs a roll above 10 and HP under half of MaxHP, truncated to
                // int. With MaxHP 50 the cutoff is 25, so at 25 HP only light blows land and at 24
                // HP the pickaxe becomes possible. It deals 5 to Attack plus 4 (5 to 12), since
                // Random.Next excludes its upper bound.
                if (Globals.RollD20() > 10 && HP < (int)(MaxHP * 0.50f))
                {
                    damage = Globals.Random.Next(5, Attack + 5);
                    attackType = AttackType.Variation1;
                    // Play starts the pickaxe animation here. UpdateAttack and DrawAttack then
                    // advance and render it for as long as the stored result stays Variation1.
                    _pickaxeAttack.Play();
                }
                else
                {
                    // The light blow deals 1 to Attack minus 1, that is 1 to 7.
                    damage = Globals.Random.Next(1, Attack);
                }
            }

            AttackResult = new AttackResult() { Damage = damage, AttackType = attackType };
            return AttackResult;
        }

        public override void UpdateAttack(GameTime gameTime)
        {
            // AttackResult is null before the first DoAttack, so nothing is advanced.
            if (AttackResult == null)
                return;

            if (AttackResult.AttackType == AttackType.Variation1)
            {
                _pickaxeAttack.Update(gameTime);
            }
        }

        public override void DrawAttack(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (AttackResult == null)
                return;

            // Light blows and misses draw nothing extra here.
            if (AttackResult.AttackType == AttackType.Variation1)
            {
                _pickaxeAttack.Draw(gameTime, spriteBatch);
            }
        }
    }
}
