/*
 * A combat damage spell built like Fire. Use takes a random Min to Max amount off the target's HP,
 * charges 5 MP, plays the Fire01 sound and restarts a 1000 ms animation. Update slides the emitter
 * back and forth along the line y 640 instead of circling, and Draw stops rendering once the
 * animation is complete.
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
    public class VampiricDrain : Spell
    {
        int _radius = 180;
        int _angle;
        int _originX = 384;
        int _originY = 640;
        /// <summary>
        /// Sign of the radius change: -1 while shrinking, +1 while growing.
        /// </summary>
        int _dir = -1;

        public VampiricDrain() : base("Vampiric Drain", SpellNames.VampiricDrain)
        {
            Min = 5;
            Max = 10;
            Cost = 5;
            IsField = false;
            IsCombat = true;
            Icon = IconNames.Fire03;
            LevelAcquired = 0;
            Emitter = new VampiricDrainEmitter();
            AnimationLifeSpan = 1000;
        }

        public override SpellResult Use(ITargetable source, ITargetable target)
        {
            var amount = Globals.Random.Next(Min, Max);
            target.HP -= amount;

            source.MP -= Cost;
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Fire01);

            AnimationComplete = false;
            _elapsed = 0;
            return new SpellResult
            {
                AmountDamaged = amount,
                IsDamaging = true,
                SpellCasted = this
            };
        }

        public override void Update(GameTime gameTime)
        {

            // The radius changes by 8 per update. Starting at 180 it reaches -180 after 45 steps,
            // then climbs to 188 before turning back, so x = 384 + radius stays between 204 and
            // 572.
            _radius += _dir * 8;
            if (_radius <= -180)
            {
                _dir = 1;
            }

            if (_radius > 180)
                _dir = -1;

            // Nothing here assigns _angle, so it stays 0, Cos returns 1, and x is simply _originX
            // + _radius.
            var x = _originX + (System.Math.Cos(_angle) * _radius);
            var y = _originY;
                       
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
            if (AnimationComplete)
                return;


            Emitter.Draw(spriteBatch);
        }
    }
}
