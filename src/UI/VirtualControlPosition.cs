/*
 * Declares three positions; Center is 0, so it is the default value.
 */
namespace ElysiumSkies.Common.UI
{
    public enum VirtualControlPosition
    {
        Center,
        Left,
        Right
    }
}
