/*
 * Declares nine values numbered 0 (Fist) to 8 (SwordOfTheWinds); the trailing comma adds no
 * member.
 */
namespace ElysiumSkies.Common.Data
{
    public enum WeaponNames
    {
        Fist,
        CrudeDagger,
        Dagger,
        CopperSword,
        BronzeSword,
        SteelSword,
        Broadsword,
        MagicSword,
        SwordOfTheWinds,
    }
}
