/*
 * Defines the Vampire Bat enemy, which carries its own VampiricDrain spell. When badly hurt it can
 * switch from a plain bite to a draining strike that heals it by the damage dealt. DoAttack stores
 * the outcome in AttackResult, and PlaySoundAttack, UpdateAttack and DrawAttack read it later. The
 * drain effect and its sound therefore follow only once DoAttack has produced a Variation1 result.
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
    public class VampireBat : Enemy
    {
        public VampireBat() : base("Vampire Bat", EnemyNames.VampireBat)
        {
            HP = 35;
            MaxHP = 35;
            MP = 10;
            Attack = 12;
            Defense = 16;
            Experience = 10;
            Gold = 20;
            Level = 5;

            // Database.Weapon is called in the constructor, so Database must be ready before a
            // VampireBat is built.
            Drops = new Dictionary<IDroppable, int>()
            {
                { Database.Weapon(WeaponNames.CrudeDagger), 30 },
            };

            // Spells is keyed by SpellNames, and DoAttack, UpdateAttack and DrawAttack index it
            // with VampiricDrain, so that entry has to stay in the dictionary.
            Spells = new Dictionary<SpellNames, Spell>()
            {
                { SpellNames.VampiricDrain, Database.Spell(SpellNames.VampiricDrain) }
            };
        }

        public override void LoadContent(ContentManager content)
        {
            Textures.Add(EnemyBattleStates.Full, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/VampireBat"));
            Textures.Add(EnemyBattleStates.Percent75, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/VampireBat_75"));
            Textures.Add(EnemyBattleStates.Percent50, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/VampireBat_50"));
            Textures.Add(EnemyBattleStates.Percent25, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/VampireBat_25"));
            Textures.Add(EnemyBattleStates.Dead, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/VampireBat_Dead"));
            Textures.Add(EnemyBattleStates.Win, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/Enemies/VampireBat_Win"));
        }

        public override void PlaySoundGotHit()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.BatHit01);
        }

        public override void PlaySoundAttack()
        {
            if (AttackResult != null && AttackResult.AttackType == AttackType.Variation1)
            {
                Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.VampireBatAttack02);
                return;
            }

            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.BatAttack01);
        }

        public override void PlaySoundMiss()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.BatMiss01);
        }

        public override void PlaySoundDie()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.BatDie);
        }

        public override AttackResult DoAttack()
        {
            var player = Globals.Player;
            // With Attack 12 the roll plus 24 is compared with the player's Defense, so a Defense
            // of 25 is hit by a roll of 1.
            var hit = (Globals.RollD20() + Attack + Attack) >= player.Defense;
            var damage = 0;
            var attackType = AttackType.Normal;

            if (hit)
            {
                // The drain needs a roll above 13 and HP below MaxHP times 0.33, truncated to int.
                // 35 times 0.33 is 11.55, so the cutoff is 11 and the bat must be at 10 HP or
                // less. It deals 3 to Attack plus 2 (3 to 14), because Random.Next excludes its
                // upper bound.
                if (Globals.RollD20() > 13 && HP < (int)(MaxHP * 0.33f))
                {
                    damage = Globals.Random.Next(3, Attack + 3);
                    attackType = AttackType.Variation1;

                    // The bat heals by the full damage, so at 10 HP a 14-point drain leaves it at
                    // 24. Reset is called on the spell before UpdateAttack and DrawAttack start
                    // driving it for this strike.
                    HP += damage;
                    Spells[SpellNames.VampiricDrain].Reset();

                    // The clamp keeps HP from rising above MaxHP after the heal.
                    if (HP > MaxHP)
                        HP = MaxHP;
                }
                else
                {
                    // The plain bite deals 1 to Attack minus 1, that is 1 to 11.
                    damage = Globals.Random.Next(1, Attack);
                }
            }

            AttackResult = new AttackResult() { Damage = damage, AttackType = attackType };
            return AttackResult;
        }

        public override void UpdateAttack(GameTime gameTime)
        {
            // Before any attack there is no result and nothing to update.
            if (AttackResult == null)
                return;

            if (AttackResult.AttackType == AttackType.Variation1)
            {
                Spells[SpellNames.VampiricDrain].Update(gameTime);
            }
        }

        public override void DrawAttack(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (AttackResult == null)
                return;

            // Only the drain strike draws the spell; plain bites and misses add nothing.
            if (AttackResult.AttackType == AttackType.Variation1)
            {
                Spells[SpellNames.VampiricDrain].Draw(gameTime, spriteBatch);
            }
        }
    }
}
