/*
 * String keys for songs, of the kind that AudioManager's LoadSong, QueueSong and PlaySong take by
 * name. The fields are static but not readonly, so assigning one elsewhere changes which entry
 * that name reaches. Each outer value equals its field name.
 */
namespace ElysiumSkies.Common.Audio
{
    public static class SongNames
    {
        public static string SmallAdventures = "SmallAdventures";
        public static string Overworld1 = "Overworld1";
        public static string Battle = "Battle";
        public static string DarkAdventuresLoop = "DarkAdventuresLoop";
        public static string Gap = "Gap";

        /// <summary>
        /// Most keys here are the field name prefixed with "Music_", but OverworldProcia maps to
        /// "Music_Overworld_Procia". SongNames.Battle and SongNames.Music.Battle are different
        /// keys.
        /// </summary>
        public static class Music
        {
            public static string Battle = "Music_Battle";
            public static string BossBattle = "Music_BossBattle";
            public static string OpeningCutscene = "Music_OpeningCutscene";
            public static string OverworldProcia = "Music_Overworld_Procia";
            public static string ProciaTown = "Music_ProciaTown";
            public static string ProciaMine = "Music_ProciaMine";
            public static string Shipwreck = "Music_Shipwreck";
            public static string TitleScreen = "Music_TitleScreen";
            public static string TravellersCave = "Music_TravellersCave";
            public static string VictoryFanfare = "Music_VictoryFanfare";
            public static string MerchantTheme = "Music_MerchantTheme";
            public static string InnTheme = "Music_InnTheme";
            public static string BossBattleMiner = "Music_BossBattleMiner";
            public static string LevelUp = "Music_LevelUp";
            public static string ChapterOneComplete = "Music_ChapterOneComplete";
            public static string InnOvernight = "Music_InnOvernight";
        }
    }
}
