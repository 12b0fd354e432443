/*
 * Groups static item-use entry points; all five share the (Item, ITargetable) signature, so any of
 * them fits one delegate shape.
 */
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Scripts
{
    public static class ItemScripts
    {
        public static void UseTonic(Item item, ITargetable target)
        {
        }

        public static void UsePotion(Item item, ITargetable target)
        {
        }

        public static void UseElixir(Item item, ITargetable target)
        {
        }

        public static void UseTorch(Item item, ITargetable target)
        {
        }

        public static void UseMagicKey(Item item, ITargetable target)
        {
        }
    }
}
