/*
 * A self-only healing spell that can be used in combat and on the field. Use raises the target's
 * HP by a random amount from Min and Max, capped at MaxHP. It also takes Cost MP from the caster,
 * plays a sound and restarts the animation timer. Update then sweeps the CureEmitter sideways
 * along y 64 until AnimationLifeSpan ms have passed, and Draw renders the emitter.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.FX;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.Models.Spells
{
    public class Cure : Spell
    {
        /// <summary>
        /// Sweep amplitude: with _originX left at 0, the emitter's x swings between -VirtualWidth
        /// and +VirtualWidth.
        /// </summary>
        int _radius = Globals.VirtualWidth;
        int _angle;
        int _originX;
        int _originY = 384;

        public Cure() : base("Cure", SpellNames.Cure)
        {
            Min = 5;
            Max = 15;
            Cost = 3;
            IsField = true;
            IsCombat = true;
            Icon = IconNames.Magic03;
            LevelAcquired = 2;
            SelfOnly = true;
            Emitter = new CureEmitter();
            AnimationLifeSpan = 2000;
        }

        public override SpellResult Use(ITargetable source, ITargetable target)
        {
            var amount = Globals.Random.Next(Min, Max);
            int hp = target.HP;
            target.HP += amount;

            // HP is capped at MaxHP. The amount reported in the result is the HP actually gained.
            if (target.HP > target.MaxHP)
                target.HP = target.MaxHP;

            source.MP -= Cost;
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Cure01);

            // Restarts the animation. Update counts _elapsed up from 0 and sets AnimationComplete
            // after 2000 ms.
            AnimationComplete = false;
            _elapsed = 0;
            // Example: HP 20, MaxHP 25 and a roll of 10 give HP 30, which is capped to 25, so
            // AmountHealed is 5.
            return new SpellResult
            {
                AmountHealed = target.HP - hp,
                IsHealing = true,
                SpellCasted = this
            };

        }

        public override void Update(GameTime gameTime)
        {


            // Math.Cos works in radians, so each update moves the angle a whole radian and the
            // emitter jumps across the sweep instead of gliding.
            _angle++;

            var x = _originX + (System.Math.Cos(_angle) * _radius);
            var y = 64;

            Emitter.Location = new Vector2((float)x, y);
            Emitter.Update();

            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            if (_elapsed >= AnimationLifeSpan)
            {
                AnimationComplete = true;
            }


        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {


            Emitter.Draw(spriteBatch);
        }

    }
}
