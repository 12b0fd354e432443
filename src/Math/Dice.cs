namespace ElysiumSkies.Common.Math
{
    /// <summary>
    /// Numerical enumeration of common dice values and their values.
    /// </summary>
    public enum Dice : uint
    {
        /// <summary>
        /// Two-sided die; i.e., coin.
        /// </summary>
        D2 = 2,

        /// <summary>
        /// Four-sided die.
        /// </summary>
        D4 = 4,

        /// <summary>
        /// Six-sided die.
        /// </summary>
        D6 = 6,

        /// <summary>
        /// Eight-sided die.
        /// </summary>
        D8 = 8,

        /// <summary>
        /// Ten-sided die.
        /// </summary>
        D10 = 10,

        /// <summary>
        /// Twelve-sided die.
        /// </summary>
        D12 = 12,

        /// <summary>
        /// Twenty-sided die.
        /// </summary>
        D20 = 20,

        /// <summary>
        /// Thirty-sided die.
        /// </summary>
        D30 = 30,

        /// <summary>
        /// Fifty-sided die.
        /// </summary>
        D50 = 50,

        /// <summary>
        /// Sixty-sided die.
        /// </summary>
        D60 = 60,

        /// <summary>
        /// One-hundred-sided die.
        /// </summary>
        D100 = 100
    }
}
