/*
 * Describes a piece of armor with its cost, defense, owner, icon and equip state. Every
 * constructor chains to the parameterless one, so CanSell starts true.
 */
using System;

namespace ElysiumSkies.Common.Data.Objects
{
    public class Armor : ICloneable, IDroppable
    {
        public ArmorNames Id { get; set; }
        public string Name { get; set; }
        public Player Owner { get; set; }
        public int Cost { get; set; }
        public int Defense { get; set; }
        public bool IsEquipped { get; set; }
        public IconNames Icon { get; set; }
        public bool CanSell { get; set; }

        public Armor()
        {
            CanSell = true;
        }

        public Armor(string name, ArmorNames id) : this()
        {
            Name = name;
            Id = id;
        }

        public Armor(string name, int cost, int defense) : this()
        {
            Name = name;
            Cost = cost;
            Defense = defense;
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy refers to the same Owner object rather than a
        /// copy of it.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// The cast throws InvalidCastException when T is not a type the armor object can be cast
        /// to.
        /// </summary>
        public T Clone<T>()
        {
            return (T)this.MemberwiseClone();
        }
    }
}
