/*
 * A single-target damage spell for combat. Use takes a random amount from Min and Max off the
 * target's HP, charges the caster 5 MP, plays a sound and restarts the animation timer. Update
 * moves the FlameEmitter on a circle of radius 128 around (384, 384) until 2000 ms have passed,
 * and Draw renders it.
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
    public class Fire : Spell
    {
        int _radius = 128;
        int _angle;
        int _originX = 384;
        int _originY = 384;

        public Fire() : base("Fire", SpellNames.Fire)
        {
            Min = 5;
            Max = 15;
            Cost = 5;
            IsField = false;
            IsCombat = true;
            Icon = IconNames.Fire03;
            LevelAcquired = 4;
            Emitter = new FlameEmitter();
            AnimationLifeSpan = 2000;
        }

        public override SpellResult Use(ITargetable source, ITargetable target)
        {
            var amount = Globals.Random.Next(Min, Max);
            target.HP -= amount;

            source.MP -= Cost;
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Fire01);

            // Resets both values so Update times a fresh 2000 ms run from zero.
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

          
            // One radian per update, so successive emitter positions land far apart on the circle
            // rather than tracing it smoothly.
            _angle ++;

            var x = _originX + (System.Math.Cos(_angle) * _radius);
            var y = _originY + (System.Math.Sin(_angle) * _radius);

            Emitter.Location = new Vector2((float)x, (float)y);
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
