/*
 * Declares read-write name, icon and integer cost properties that implementers must expose.
 */
namespace ElysiumSkies.Common.Data.Objects
{
    using Common.Data;

    public interface IDroppable
    {
        string Name { get; set; }
        IconNames Icon { get; set; }
        int Cost { get; set; }
    }
}
