/*
 * Static spell-use entry points, each taking the spell and the ITargetable it acts on.
 */
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Scripts
{
    public static class SpellScripts
    {
        public static void UseHeal(Spell spell, ITargetable target)
        {
        }

        public static void UseFire(Spell spell, ITargetable target)
        {
        }
    }
}
