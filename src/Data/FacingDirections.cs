/*
 * Four facing directions, numbered 0 to 3: South, West, North, East.
 */
namespace ElysiumSkies.Common.Data
{
    public enum FacingDirections
    {
        South,
        West,
        North,
        East
    }
}
