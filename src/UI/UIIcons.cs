/*
 * Holds one public static string per icon name, each set to text equal to its own field name
 * except BroadSword, whose value is "Broadsword". Nothing in the class reads these values; other
 * code reads them as names or lookup keys. The fields are static but neither const nor readonly,
 * so any code can reassign one at run time and every later reader sees the new text.
 */
namespace ElysiumSkies.Common.UI
{
    /// <summary>
    /// This class contains all the game's UI icon names
    /// </summary>
    public class UIIcons
    {
        /// <summary>
        /// "None" is an ordinary non-empty string, not null, so a null test will not treat this
        /// entry as absent.
        /// </summary>
        public static string None = "None";

        public static string Fist = "Fist";

        public static string CrudeDagger = "CrudeDagger";

        public static string Dagger = "Dagger";

        public static string CopperSword = "CopperSword";

        public static string BronzeSword = "BronzeSword";

        public static string SteelSword = "SteelSword";

        /// <summary>
        /// The value has a lowercase s where the field name has a capital S, and ordinal
        /// comparison, the default for Dictionary string keys, treats "Broadsword" and "BroadSword"
        /// as different keys.
        /// </summary>
        public static string BroadSword = "Broadsword";

        public static string MagicSword = "MagicSword";

        public static string SwordOfTheWinds = "SwordOfTheWinds";

        public static string WoodenShield = "WoodenShield";

        public static string SmallShield = "SmallShield";

        public static string LargeShield = "LargeShield";

        public static string TowerShield = "TowerShield";

        public static string SpikedShield = "SpikedShield";

        public static string MagicShield = "MagicShield";

        public static string ShieldOfTheWinds = "ShieldOfTheWinds";

        public static string Clothes = "Clothes";

        public static string PaddedArmor = "PaddedArmor";

        public static string LeatherArmor = "LeatherArmor";

        public static string ChainMail = "ChainMail";

        public static string HalfPlate = "HalfPlate";

        public static string FullPlate = "FullPlate";

        public static string MagicArmor = "MagicArmor";

        public static string ArmorOfTheWinds = "ArmorOfTheWinds";

        public static string MoneyBag = "MoneyBag";

        public static string Backpack = "Backpack";

        public static string SpellBook = "SpellBook";

        public static string Map = "Map";

        public static string Merit = "Merit";

        public static string Potion = "Potion";

        public static string Escape = "Escape";

        public static string Hourglass = "Hourglass";

        public static string Cancel = "Cancel";

        public static string LeftArrow = "LeftArrow";

        public static string RightArrow = "RightArrow";

        public static string About = "About";

        public static string ArtGallery = "ArtGallery";

        public static string Settings = "Settings";

        public static string Accept = "Accept";

        public static string UpArrow = "UpArrow";

        public static string DownArrow = "DownArrow";

        /// <summary>
        /// The text "DestroySave" contains "Save" as a substring, so telling it apart from the Save
        /// entry takes an equality test rather than Contains or StartsWith.
        /// </summary>
        public static string DestroySave = "DestroySave";

        public static string DestroyGallery = "DestroyGallery";

        public static string FireSpell = "FireSpell";

        public static string CureSpell = "CureSpell";

        public static string Torch = "Torch";

        public static string Pickaxe = "Pickaxe";

        public static string BetwixtWand = "BetwixtWand";

        /// <summary>
        /// UserInterfacePieceNames also declares a Star field holding the same text "Star", so
        /// wherever both classes feed one lookup the two fields name the same key.
        /// </summary>
        public static string Star = "Star";

        public static string NorthWindSigil = "NorthWindSigil";

        public static string SouthWindSigil = "SouthWindSigil";

        public static string EastWindSigil = "EastWindSigil";

        public static string WestWindSigil = "WestWindSigil";

        public static string WindWalkerBoots = "WindWalkerBoots";

        public static string Elixir = "Elixir";

        public static string Tonic = "Tonic";

        public static string HealingHerb = "HealingHerb";

        public static string NoShield = "NoShield";

        public static string Field = "Field";

        public static string Combat = "Combat";

        /// <summary>
        /// The five ribbon names are separate strings, and their order of declaration carries no
        /// rank because nothing in the class compares them.
        /// </summary>
        public static string BronzeRibbon = "BronzeRibbon";

        public static string SilverRibbon = "SilverRibbon";

        public static string GoldRibbon = "GoldRibbon";

        public static string DiamondRibbon = "DiamondRibbon";

        public static string PlatinumRibbon = "PlatinumRibbon";

        public static string Compass = "Compass";

        public static string Boot = "Boot";

        public static string OpenBook = "OpenBook";

        public static string Save = "Save";

        public static string Load = "Load";

        public static string Exit = "Exit";

        public static string Seal = "Seal";

        public static string Heart = "Heart";
    }
}
