/*
 * Declares a two-valued enumeration whose members take int values 0 and 1 in order.
 */
namespace ElysiumSkies.Common.Data.Objects
{
    public enum Gender
    {
        Male,
        Female
    }
}
