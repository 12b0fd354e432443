/*
 * Declares three button values, Left, Middle and Right, valued 0 to 2 in order.
 */
namespace ElysiumSkies.Common.Input
{
    public enum MouseButtons
    {
        Left,
        Middle,
        Right
    }
}
