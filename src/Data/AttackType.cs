/*
 * Attack kinds, numbered in order: Normal is 0, Variation1 is 1.
 */
namespace ElysiumSkies.Common.Data
{
    public enum AttackType
    {
        Normal,
        Variation1,
    }
}
