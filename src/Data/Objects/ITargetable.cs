/*
 * Declares read-write current and maximum HP and MP integers, with no enforced relation between
 * them.
 */
namespace ElysiumSkies.Common.Data.Objects
{
    public interface ITargetable
    {
        int HP { get; set; }
        int MP { get; set; }

        int MaxHP { get;  set; }
        int MaxMP { get; set; }
    }
}
