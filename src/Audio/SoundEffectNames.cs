/*
 * String keys for sound effects, of the kind that AudioManager.PlaySoundEffect and Stair.PlaySound
 * take. Every value equals its field name, including those in the nested Enemy class. The fields
 * are static and writable, so an assignment elsewhere would redirect a lookup.
 */
namespace ElysiumSkies.Common.Audio
{
    public static class SoundEffectNames
    {
        /// <summary>
        /// None is an ordinary non-empty key. Stair only skips its effect for a null or empty
        /// string, so passing None looks up an entry named "None", and SoundEffects throws if none
        /// was loaded.
        /// </summary>
        public static string None = "None";

        public static string Sword01 = "Sword01";
        public static string Miss = "Miss";
        public static string Fist01 = "Fist01";
        public static string Cure01 = "Cure01";
        public static string Invalid = "Invalid";
        public static string Fire01 = "Fire01";
        public static string Fanfare = "Fanfare";
        public static string Pickaxe = "Pickaxe";
        public static string StairsUp = "StairsUp";
        public static string StairsDown = "StairsDown";
        public static string CaveIn = "CaveIn";
        public static string ChestOpen = "ChestOpen";
        public static string BeachWave = "BeachWave";
        public static string RunAway = "RunAway";
        public static string RunAwayFail = "RunAwayFail";
        public static string Seagull = "Seagull";
        public static string ChestDrop = "ChestDrop";
        public static string Danger = "Danger";
        
        /// <summary>
        /// Enemies
        /// </summary>
        public static class Enemy
        {
            /// <summary>
            /// Keys are grouped per creature as Hit, Attack, Miss and Die variants;
            /// VampireBatAttack02 is the only vampire bat key.
            /// </summary>
            public static string BatHit01 = "BatHit01";
            public static string BatAttack01 = "BatAttack01";
            public static string BatAttack02 = "BatAttack02";
            public static string BatMiss01 = "BatMiss01";
            public static string BatDie = "BatDie";

            public static string VampireBatAttack02 = "VampireBatAttack02";

            public static string RatHit01 = "RatHit01";
            public static string RatAttack01 = "RatAttack01";
            public static string RatAttack02 = "RatAttack02";
            public static string RatMiss01 = "RatMiss01";
            public static string RatDie = "RatDie";

            public static string SkeletonHit01 = "SkeletonHit01";
            public static string SkeletonAttack01 = "SkeletonAttack01";
            public static string SkeletonAttack02 = "SkeletonAttack02";
            public static string SkeletonMiss01 = "SkeletonMiss01";
            public static string SkeletonDie = "SkeletonDie";
        }
    }

}
