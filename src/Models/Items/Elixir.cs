/*
 * Restores a fixed 75 HP to a target, capped at its maximum, then plays a particle effect for two
 * seconds. Use heals and restarts the timer. Update moves the emitter and counts elapsed time
 * until AnimationComplete turns true. Draw renders the emitter. Use must run first in each cycle,
 * because only it clears AnimationComplete and _elapsed.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.FX;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.Models.Items
{
    public class Elixir : Item
    {
        public int HealValue { get; set; }
        private readonly int _radius = Globals.VirtualWidth;
        private readonly int _originY = 384;
        private int _angle;
        private int _originX;

        public Elixir() : base("Elixir", ItemNames.Elixir)
        {
            Cost = 125;
            HealValue = 75;
            Icon = IconNames.Red05;
            Emitter = new PotionEmitter();
            AnimationLifeSpan = 2000;
        }

        public override ItemResult Use(ITargetable target)
        {
            // HP is capped at MaxHP, and the reported AmountHealed is what was actually restored.
            int hp = target.HP;
            // For example, a target at 60 of 100 rises to 135 and is clamped to 100, so
            // AmountHealed is 40.
            target.HP += HealValue;
            if (target.HP > target.MaxHP)
            {
                target.HP = target.MaxHP;
            }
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
            // _angle rises by one per call and Math.Cos reads it as radians, so x swings up to one
            // VirtualWidth either side of _originX; at _angle 1 it lands about 0.54 VirtualWidth
            // to the right.
            _angle = _angle + 1;
            var x = _originX + System.Math.Cos(_angle) * _radius;
            // The emitter stays 64 pixels above the bottom of the virtual screen.
            var y = Globals.VirtualHeight - 64;
            Emitter.Location = new Vector2((float)x, y);
            Emitter.Update();
            // Time is summed in milliseconds, so with AnimationLifeSpan at 2000 the effect ends
            // after two seconds of game time, whatever the frame rate.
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
