/*
 * String keys for every screen that ScreenManager can open. The nested Menu constants carry a
 * "Menu." prefix, so a menu screen and a top-level screen with the same short name, such as
 * Settings, still get different keys.
 */
namespace ElysiumSkies.Screens
{
    /// <summary>
    /// The key of each screen in ScreenManager; every screen's Name returns one of these.
    /// </summary>
    public static class ScreenNames
    {
        /// <summary>
        /// Each top-level value is spelled exactly like its constant, so a key seen at run time
        /// reads the same as it does in code.
        /// </summary>
        public const string About = "About";
        public const string ArtGalleryScreen = "ArtGalleryScreen";
        public const string ArtGalleryViewScreen = "ArtGalleryViewScreen";
        public const string Chapter = "Chapter";
        public const string Combat = "Combat";
        public const string CombatWon = "CombatWon";
        public const string ContinueQuest = "ContinueQuest";
        public const string GameOver = "GameOver";
        public const string Gameplay = "Gameplay";
        public const string Intro = "Intro";
        public const string LoadingScreen = "LoadingScreen";
        public const string MessageScreen = "MessageScreen";
        public const string NewCharacter = "NewCharacter";
        public const string NewQuest = "NewQuest";
        public const string OpeningCutscene = "OpeningCutscene";
        public const string SelectGender = "SelectGender";
        public const string Settings = "Settings";
        public const string Splash = "Splash";
        public const string Test = "Test";
        public const string ThankYou = "ThankYou";
        public const string Title = "Title";

        /// <summary>
        /// Every Menu key starts with "Menu.", for example "Menu.Settings" beside the top-level
        /// "Settings". Keep that prefix on new entries so the two sets of keys never collide.
        /// </summary>
        public static class Menu
        {
            public const string Inventory = "Menu.Inventory";
            public const string Magic = "Menu.Magic";
            public const string Map = "Menu.Map";
            public const string Merits = "Menu.Merits";
            public const string Options = "Menu.Options";
            public const string SaveLoad = "Menu.SaveLoad";
            public const string Settings = "Menu.Settings";
            public const string Stats = "Menu.Stats";
        }
    }
}
