/*
 * Declares eight values numbered 0 (Day) to 7 (Dawn) in declaration order.
 */
namespace ElysiumSkies.Common.Time
{
    public enum TimeOfDay
    {
        Day,
        Noon,
        Afternoon,
        Dusk,
        Evening,
        Midnight,
        Night,
        Dawn
    }
}
