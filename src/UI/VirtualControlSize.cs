namespace ElysiumSkies.Common.UI
{
    /// <summary>
    /// Declares three sizes; Normal is 0, so it is the default value.
    /// </summary>
    public enum VirtualControlSize
    {
        Normal,
        Small,
        Large
    }
}
