namespace ElysiumSkies.Common.Data
{
    /// <summary>
    /// Shield kinds numbered 0 to 7 in order, with None at 0.
    /// </summary>
    public enum ShieldNames
    {
        None,
        WoodenShield,
        SmallShield,
        LargeShield,
        TowerShield,
        SpikedShield,
        MagicShield,
        ShieldOfTheWinds,
    }
}
