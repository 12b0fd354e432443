/*
 * Heals a target by 25 HP, capped at its maximum, and plays a timed particle effect. Use changes
 * HP and resets the animation timer. Successive Update calls move the emitter and add elapsed
 * milliseconds until AnimationComplete is set. Draw renders the emitter. A fresh cycle always
 * begins with Use, because nothing else clears AnimationComplete or _elapsed.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.FX;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.Models.Items
{
    public class Potion : Item
    {
        public int HealValue { get; set; }
        private readonly int _radius = Globals.VirtualWidth;
        private readonly int _originY = 384;
        private int _angle;
        private int _originX;
        public Potion() : base("Potion", ItemNames.Potion)
        {
            Cost = 50;
            HealValue = 25;
            Icon = IconNames.Red06;
            Emitter = new PotionEmitter();
            AnimationLifeSpan = 2000d;
        }

        public override ItemResult Use(ITargetable target)
        {
            // Capped at MaxHP, and the reported amount is what was actually restored.
            int hp = target.HP;
            // For example, a target at 90 of 100 goes to 115, is clamped back to 100, and
            // AmountHealed is 10.
            target.HP += HealValue;
            if (target.HP > target.MaxHP)
            {
                target.HP = target.MaxHP;
            }
            // Resetting both fields restarts the two-second effect; otherwise a repeat use would
            // report its animation already done.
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
            _angle = _angle + 1;
            // Math.Cos reads _angle as radians, so x lands anywhere within one VirtualWidth of
            // _originX; at _angle 3 it sits about 0.99 VirtualWidth to the left.
            var x = _originX + System.Math.Cos(_angle) * _radius;
            var y = Globals.VirtualHeight - 64;
            Emitter.Location = new Vector2((float)x, y);
            Emitter.Update();
            // AnimationLifeSpan is 2000, so AnimationComplete turns true on the first call after
            // two seconds have summed.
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
