/*
 * Declares five ordered tiers, numbered 0 (Bronze) through 4 (Diamond) by declaration order.
 */
namespace ElysiumSkies.Common.Data.Objects
{
    public enum MeritType
    {
        Bronze,
        Silver,
        Gold,
        Platinum,
        Diamond
    }
}
