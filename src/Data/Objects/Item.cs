/*
 * Describes an item the player can buy or find, with its cost, icon, usability flags and an
 * optional particle emitter for its use animation. Each of the three constructors sets CanSell,
 * CanUseFromMenu and CanUseInCombat to true, so items start sellable and usable anywhere. The base
 * Use returns null and Update and Draw do nothing; subclasses supply the behaviour.
 */
using ElysiumSkies.Common.FX;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.Data.Objects
{
	/// <summary>
	/// Represents an item in the game that can be purchased or obtained.
	/// </summary>
	public class Item : ICloneable, IDroppable
	{
		/// <summary>
		/// A protected time counter for subclasses; the base class never reads or writes it.
		/// </summary>
		protected double _elapsed;

		public ItemNames Id { get; set; }
		public string Name { get; set; }
		public int Cost { get; set; }
		public IconNames Icon { get; set; }

		public bool CanUseFromMenu { get; set; }
		public bool CanUseInCombat { get; set; }
		public ParticleEmitter Emitter { get; set; }
		public double AnimationLifeSpan { get; set; }
		public bool AnimationComplete { get; set; }
		public bool KeyItem { get; set; }

		/// <summary>
		/// If the item can be sold in a menu.
		/// </summary>
		public bool CanSell { get; set; }

		public Item()
		{
			CanSell = true;
			CanUseFromMenu = true;
			CanUseInCombat = true;
		}

		public Item(string name, ItemNames id)
		{
			Name = name;
			Id = id;
			CanUseFromMenu = true;
			CanUseInCombat = true;
			CanSell = true;
		}

		public Item(string name, int cost)
		{
			Name = name;
			Cost = cost;
			CanSell = true;
			CanUseFromMenu = true;
			CanUseInCombat = true;
		}

		public virtual ItemResult Use(ITargetable target)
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
			// The copy is shallow, so a clone shares the same Emitter instance.
			return MemberwiseClone();
		}

		public T Clone<T>()
		{
			return (T)MemberwiseClone();
		}
	}
}
