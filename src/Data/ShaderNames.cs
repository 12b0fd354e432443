namespace ElysiumSkies.Common.Data
{
    /// <summary>
    /// Shader identifiers, numbered 0 to 3 in declaration order.
    /// </summary>
    public enum ShaderNames
    {
        Grayscale,
        Light,
        Shadow,
        MapMask,
    }
}
