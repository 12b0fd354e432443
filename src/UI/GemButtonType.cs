/*
 * Declares three shapes, Small, Large and Circle, numbered 0 to 2 in order.
 */
namespace ElysiumSkies.Common.UI
{
    public enum GemButtonType
    {
        Small,
        Large,
        Circle
    }
}
