using System;

namespace ElysiumSkies.Common.Math
{
    /// <summary>
    /// Rolls a die of the given number of sides: Roll(Dice.D20) is 1 to 20.
    /// </summary>
    public class DiceRoller
    {
        private readonly Random _random;

        public DiceRoller(Random random)
        {
            _random = random;
        }

        public int Roll(Dice die)
        {
            return _random.Next(1, (int)die + 1);
        }
    }
}
