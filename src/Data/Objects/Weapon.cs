/*
 * A weapon item with a price, power, critical value and icons. CanSell is true after every
 * constructor. Clone is a shallow MemberwiseClone, so the copy shares Owner. PlaySoundAttack is an
 * empty virtual hook for subclasses.
 */
using System;

namespace ElysiumSkies.Common.Data.Objects
{
	public class Weapon : ICloneable, IDroppable
    {
        public WeaponNames Id { get; set; }
        public string Name { get; set; }
        public Player Owner { get; set; }
        public int Cost { get; set; }
        public int Power { get; set; }
        public bool IsEquipped { get; set; }
        public IconNames Icon { get; set; }
        public string UIIcon { get; set; }
        public int Critical { get; set; }
        public bool CanSell { get; set; }

        public Weapon()
		{
            CanSell = true;
        }

        public Weapon(string name, WeaponNames id)
		{
			Name = name;
			Id = id;
            CanSell = true;
        }

        /// <summary>
        /// Id stays at its default, and Critical stays 0.
        /// </summary>
        public Weapon(string name, int cost, int power)
        {
            Name = name;
            Cost = cost;
            Power = power;
            CanSell = true;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// The copy is cast to T, so a T that a Weapon cannot be cast to throws
        /// InvalidCastException.
        /// </summary>
        public T Clone<T>()
        {
            return (T)MemberwiseClone();
        }

        public virtual void PlaySoundAttack()
        {
        }
    }
}
