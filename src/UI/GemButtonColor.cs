/*
 * Declares five colours numbered 0 (Green) to 4 (White) in declaration order.
 */
namespace ElysiumSkies.Common.UI
{
    public enum GemButtonColor
    {
        Green,
        Purple,
        Red,
        Yellow,
        White
    }
}
