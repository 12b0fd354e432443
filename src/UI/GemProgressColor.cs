/*
 * Declares five colours; unlike GemButtonColor, value 4 is Blue, not White.
 */
namespace ElysiumSkies.Common.UI
{
    public enum GemProgressColor
    {
        Green,
        Purple,
        Red,
        Yellow,
        Blue
    }
}
