/*
 * Declares four panel kinds numbered 0 (Small) to 3 (Parchment) in order.
 */
namespace ElysiumSkies.Common.UI
{
    public enum GemPanelType
    {
        Small,
        Large,
        Long,
        Parchment
    }
}
