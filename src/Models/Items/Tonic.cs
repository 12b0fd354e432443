/*
 * Heals a target by a small 5 HP, capped at its maximum, and shows a particle effect for two
 * seconds. Use adjusts HP and rewinds the animation timer. Update moves the emitter along a cosine
 * path and counts elapsed time until AnimationComplete becomes true. Draw renders the emitter.
 * Only Use clears AnimationComplete and _elapsed, so it has to precede the Update calls of each
 * cycle.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.FX;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.Models.Items
{
    public class Tonic : Item
    {
        public int HealValue { get; set; }
        private readonly int _radius = Globals.VirtualWidth;
        private readonly int _originY = 384;
        private int _angle;
        private int _originX;
        public Tonic() : base("Tonic", ItemNames.Tonic)
        {
            Cost = 20;
            HealValue = 5;
            Icon = IconNames.Red04;
            Emitter = new PotionEmitter();
            AnimationLifeSpan = 2000;
        }
        
        public override ItemResult Use(ITargetable target)
        {
            // Clamped to MaxHP, and AmountHealed reports what was actually restored.
            int hp = target.HP;
            // For example, a target at 3 of 10 rises to 8 with no clamping, so AmountHealed is the
            // full 5.
            target.HP += HealValue;
            if (target.HP > target.MaxHP)
            {
                target.HP = target.MaxHP;
            }
            // Clearing these rewinds the effect so each use plays the full two seconds.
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
            // Cos works in radians, so stepping _angle by one each frame makes x hop within one
            // VirtualWidth of _originX rather than move smoothly.
            _angle = _angle + 1;
            var x = _originX + System.Math.Cos(_angle) * _radius;
            var y = Globals.VirtualHeight - 64;
            Emitter.Location = new Vector2((float)x, y);
            Emitter.Update();
            // The effect is timed in game milliseconds, so it lasts two seconds whatever the frame
            // rate.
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
