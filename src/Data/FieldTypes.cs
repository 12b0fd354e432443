/*
 * Field kinds with explicit values that are not contiguous.
 */
namespace ElysiumSkies.Common.Data
{
    public enum FieldTypes
    {
        Grassland = 0,
        Beach = 1,
        Beach2 = 2,
        /// <summary>
        /// The numbers between named members, such as 3, 6 and 7, have no name; casting one of them
        /// gives an unnamed value.
        /// </summary>
        Desert = 4,
        Forest = 5,
        Swamp = 8,
        Hills = 10,
        Mine = 11,
        MineAdit = 12,
        Cave = 13,
        CaveEntrance = 14,
        Ruins = 15,
        IceCave = 17,
        BlackDesert = 20,
        Castle = 22,
        CrystalSpires = 24,
        DarkCastle = 25
    }
}
