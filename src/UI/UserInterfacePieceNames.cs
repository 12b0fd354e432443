/*
 * Supplies one public static string per interface asset name, each set to text identical to its
 * field name. Button entries follow a colour, then Up or Down, then size pattern. The Large and
 * Small sets each add White and a ButtonBorder entry, while the Circle set has four colours and no
 * border. As in UIIcons, the fields are static but not readonly, so a reassignment anywhere
 * changes the value for all readers.
 */
namespace ElysiumSkies.Common.UI
{
    /// <summary>
    /// This class contains all the standard names of the user interface assets
    /// </summary>
    public class UserInterfacePieceNames
    {
        /// <summary>
        /// Each Up entry has a Down entry of the same colour and size, and the two texts differ
        /// only in that one word.
        /// </summary>
        public static string GreenButtonUpLarge = "GreenButtonUpLarge";

        public static string GreenButtonDownLarge = "GreenButtonDownLarge";
       
        public static string PurpleButtonUpLarge = "PurpleButtonUpLarge";
   
        public static string PurpleButtonDownLarge = "PurpleButtonDownLarge";

        public static string RedButtonUpLarge = "RedButtonUpLarge";

        public static string RedButtonDownLarge = "RedButtonDownLarge";

        public static string YellowButtonUpLarge = "YellowButtonUpLarge";

        public static string YellowButtonDownLarge = "YellowButtonDownLarge";

        public static string WhiteButtonUpLarge = "WhiteButtonUpLarge";

        public static string WhiteButtonDownLarge = "WhiteButtonDownLarge";

        public static string ButtonBorderLarge = "ButtonBorderLarge";

        public static string GreenButtonUpSmall = "GreenButtonUpSmall";

        public static string GreenButtonDownSmall = "GreenButtonDownSmall";

        public static string PurpleButtonUpSmall = "PurpleButtonUpSmall";

        public static string PurpleButtonDownSmall = "PurpleButtonDownSmall";

        public static string RedButtonUpSmall = "RedButtonUpSmall";

        public static string RedButtonDownSmall = "RedButtonDownSmall";

        public static string YellowButtonUpSmall = "YellowButtonUpSmall";

        public static string YellowButtonDownSmall = "YellowButtonDownSmall";

        public static string WhiteButtonUpSmall = "WhiteButtonUpSmall";

        public static string WhiteButtonDownSmall = "WhiteButtonDownSmall";

        public static string ButtonBorderSmall = "ButtonBorderSmall";

        public static string GreenButtonUpCircle = "GreenButtonUpCircle";

        public static string GreenButtonDownCircle = "GreenButtonDownCircle";

        public static string PurpleButtonUpCircle = "PurpleButtonUpCircle";

        public static string PurpleButtonDownCircle = "PurpleButtonDownCircle";

        public static string RedButtonUpCircle = "RedButtonUpCircle";

        public static string RedButtonDownCircle = "RedButtonDownCircle";

        public static string YellowButtonUpCircle = "YellowButtonUpCircle";

        public static string YellowButtonDownCircle = "YellowButtonDownCircle";

        /// <summary>
        /// One ProgressBackground entry sits beside five colour fills below, including Blue, which
        /// has no button set in this class.
        /// </summary>
        public static string ProgressBackground = "ProgressBackground";

        public static string Slider = "Slider";

        public static string GreenProgressFill = "GreenProgressFill";

        public static string PurpleProgressFill = "PurpleProgressFill";

        public static string RedProgressFill = "RedProgressFill";

        public static string YellowProgressFill = "YellowProgressFill";

        public static string BlueProgressFill = "BlueProgressFill";

        public static string BigCircle = "BigCircle";

        /// <summary>
        /// Unchecked and Checked are separate entries with no shared base text, so each state is
        /// named by its own full string.
        /// </summary>
        public static string Unchecked = "Unchecked";

        public static string Checked = "Checked";

        public static string Background = "Background";

        public static string Banner = "Banner";

        /// <summary>
        /// Holds the same text as UIIcons.Star, so the two fields are equal strings and give the
        /// same key in any one dictionary.
        /// </summary>
        public static string Star = "Star";

        public static string Parchment = "Parchment";

        public static string Health = "Health";

        public static string Magic = "Magic";

        public static string LargePanel = "LargePanel";

        public static string LongPanel = "LongPanel";

        public static string SmallPanel = "SmallPanel";

        /// <summary>
        /// These four entries end in "Icon", and no name in this class equals a UIIcons name except
        /// Star.
        /// </summary>
        public static string AttackIcon = "AttackIcon";

        public static string MagicIcon = "MagicIcon";

        public static string InventoryIcon = "InventoryIcon";

        public static string FleeIcon = "FleeIcon";
    }
}
