/*
 * Font identifiers numbered in declaration order, so inserting a member shifts the value of every
 * later one.
 */
namespace ElysiumSkies.Common.Data
{
    public enum FontNames
    {
        UserInterfaceFont,
        UserInterfaceFontSmall,
        HighTowerFont,
        UserInterfaceFontTiny,
        UserInterfaceFontMedium,
        KenneyGradient,
        Luminari,
        LuminariMedium,
        LuminariSmall,
        LuminariTiny,
        SegoePrint,
    }
}
