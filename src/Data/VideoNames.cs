/*
 * Declares three named values, Opening, Loading and Logo, numbered 0 to 2 in order.
 */
namespace ElysiumSkies.Common.Data
{
    public enum VideoNames
    {
        Opening,
        Loading,
        Logo
    }
}
