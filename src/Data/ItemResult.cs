/*
 * Carries the outcome of using an item: the item used, the amounts healed and damaged, and a flag
 * for each of the two effects.
 */
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Data
{
    public class ItemResult
    {
        public int AmountHealed { get; set; }

        public int AmountDamaged { get; set; }

        public Item ItemUsed { get; set; }

        public bool IsHealing { get; set; }

        public bool IsDamaging { get; set; }
    }
}
