/*
 * Base for spells. It holds a damage or effect range (Min, Max), a cost, where the spell can be
 * cast (IsField, IsCombat), and Use, Update and Draw hooks that do nothing or return null here.
 * _elapsed is a protected timer for subclasses, and Reset zeroes it along with AnimationComplete.
 * MemberwiseClone copies share the same Emitter.
 */
using ElysiumSkies.Common.FX;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.Data.Objects
{
	public class Spell : ICloneable
    {
        protected double _elapsed = 0;

        public SpellNames Id { get; set; }
        public string Name { get; set; }
		public int Min { get; set; }
		public int Max { get; set; }
		public int Cost { get; set; }
        public bool IsField { get; set; }
        public bool IsCombat { get; set; }
        public IconNames Icon { get; set; }
        public ParticleEmitter Emitter { get; set; }
        public double AnimationLifeSpan { get; set; }
        public bool AnimationComplete { get; set; }
        public int LevelAcquired { get; set; }
        public bool SelfOnly { get; set; }

        public Spell()
        {
        }

		public Spell(string name, SpellNames id)
		{
			Name = name;
			Id = id;
            AnimationComplete = false;
        }


		/// <summary>
		/// Id is left at the default SpellNames value.
		/// </summary>
		public Spell(string name, int min, int max, int cost)
		{
			Name = name;
			Min = min;
			Max = max;
			Cost = cost;
		}

        /// <summary>
        /// The base returns null, so callers of a plain Spell must handle a null result.
        /// </summary>
        public virtual SpellResult Use(ITargetable source, ITargetable target)
        {
            return null;
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public T Clone<T>()
        {
            return (T)MemberwiseClone();
        }

        /// <summary>
        /// Clears per-cast state so the same instance can animate again. Emitter and the stats are
        /// kept.
        /// </summary>
        public virtual void Reset()
        {
            AnimationComplete = false;
            _elapsed = 0;
        }
    }
}
