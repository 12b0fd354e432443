/*
 * Carries what a level-up changed: the level reached, the HP, MP, attack and defense gained, and a
 * learned spell.
 */
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Data
{
    public class LevelUpResult
    {
        public int Level { get; set; }

        public int HPGained { get; set; }

        public int MPGained { get; set; }

        public int AttackGained { get; set; }

        public int DefenseGained { get; set; }

        public Spell SpellLearned { get; set; }
    }
}
