using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Data
{
    /// <summary>
    /// Result of casting a spell: the amounts applied and whether it healed or damaged.
    /// </summary>
    public class SpellResult
    {
        public int AmountHealed { get; set; }

        public int AmountDamaged { get; set; }

        public Spell SpellCasted { get; set; }

        public bool IsHealing { get; set; }

        public bool IsDamaging { get; set; }
    }
}
