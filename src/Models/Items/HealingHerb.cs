/*
 * Heals a target by 10 HP, capped at its maximum, and then runs a two-second particle effect. Use
 * applies the heal and rewinds the effect's timer. Update then moves the emitter each frame and
 * sets AnimationComplete once enough time has passed. Draw only renders the emitter. Because only
 * Use clears AnimationComplete and _elapsed, every replay of the effect has to start with a Use
 * call.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.FX;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.Models.Items
{
    public class HealingHerb : Item
    {
        public int HealValue { get; set; }
        private readonly int _radius = Globals.VirtualWidth;
        private readonly int _originY = 384;
        private int _angle;
        private int _originX;
        public HealingHerb() : base("Healing Herb", ItemNames.HealingHerb)
        {
            Cost = 5;
            HealValue = 10;
            Icon = IconNames.Leaf;
            Emitter = new PotionEmitter();
            AnimationLifeSpan = 2000;
        }

        public override ItemResult Use(ITargetable target)
        {
            // HP is clamped to MaxHP. AmountHealed reports what was restored, for example 5 when
            // the target was at 95 of 100.
            int hp = target.HP;
            target.HP += HealValue;
            if (target.HP > target.MaxHP)
            {
                target.HP = target.MaxHP;
            }
            // Clearing these here is what lets the effect replay from the start on each use;
            // without it, a second use would finish at once.
            AnimationComplete = false;
            _elapsed = 0d;
            return new ItemResult
            {
                AmountHealed = target.HP - hp,
                IsHealing = true,
                ItemUsed = this
            };
        }

        public override void Update(GameTime gameTime)
        {
            // Math.Cos takes radians, so adding one per call makes x jump around rather than
            // glide: at _angle 1 it is about 0.54 VirtualWidth from _originX, and at 2 about 0.42
            // on the other side.
            _angle = _angle + 1;
            var x = _originX + System.Math.Cos(_angle) * _radius;
            var y = Globals.VirtualHeight - 64;
            Emitter.Location = new Vector2((float)x, y);
            Emitter.Update();
            // Milliseconds accumulate across calls, so the 2000 ms lifespan ends after two seconds
            // of game time.
            _elapsed = _elapsed + gameTime.ElapsedGameTime.TotalMilliseconds;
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
