/*
 * A shield item with an Id, price, defense value, owner, icon and equip state. CanSell is true
 * after every constructor. Clone uses MemberwiseClone, a shallow copy, so the copy shares the same
 * Owner reference.
 */
using System;

namespace ElysiumSkies.Common.Data.Objects
{
	public class Shield : ICloneable, IDroppable
    {
        public ShieldNames Id { get; set; }
        public string Name { get; set; }
        public Player Owner { get; set; }
        public int Cost { get; set; }
        public int Defense { get; set; }
        public bool IsEquipped { get; set; }
        public IconNames Icon { get; set; }
        public bool CanSell { get; set; }

        public Shield()
		{
            CanSell = true;
        }

        /// <summary>
        /// Cost and Defense stay 0.
        /// </summary>
        public Shield(string name, ShieldNames id)
		{
			Name = name;
			Id = id;
            CanSell = true;
        }

        public Shield(string name, int cost, int defense)
        {
            Name = name;
            Cost = cost;
            Defense = defense;
            CanSell = true;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// The copy is cast to T, so a T that a Shield cannot be cast to throws
        /// InvalidCastException.
        /// </summary>
        public T Clone<T>()
        {
            return (T)MemberwiseClone();
        }
    }
}
