/*
 * Armor kinds, with fixed values from 0 to 6 for most members.
 */
namespace ElysiumSkies.Common.Data
{
    public enum ArmorNames
    {
        Clothes = 0,
        PaddedArmor = 1,
        LeatherArmor = 2,
        ChainMail = 3,
        HalfPlateArmor = 4,
        FullPlateArmor = 5,
        MagicArmor = 6,
        /// <summary>
        /// No explicit value, so it follows MagicArmor and is 7.
        /// </summary>
        ArmorOfTheWinds,
    }
}
