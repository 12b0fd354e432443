/*
 * Item identifiers with explicit values 0 through 12, so reordering the members keeps each number.
 */
namespace ElysiumSkies.Common.Data
{
    public enum ItemNames
    {
        Tonic = 0,
        Potion = 1,
        Elixir = 2,
        Torch = 3,
        MagicKey = 4,
        HealingHerb = 5,
        Pickaxe = 6,
        BetwixtWand = 7,
        WindwalkerBoots = 8,
        NorthWindSigil = 9,
        SouthWindSigil = 10,
        EastWindSigil = 11,
        WestWindSigil = 12,
    }
}
