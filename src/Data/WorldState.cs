/*
 * Keeps story progress as static flags. ToSaveState writes the six top-level flags as a
 * comma-separated string of 1s and 0s in a fixed order. SetState reads that order back, and Reset
 * clears the same six flags. The nested Intro and ProciaMine flags are not touched by Reset,
 * ToSaveState or SetState, so these methods neither clear nor save them.
 */
using System.Text;

namespace ElysiumSkies.Common.Data
{
    public static class WorldState
    {
        public static bool SkeletonMinerDefeated { get; set; }
        public static bool Chapter1Complete { get; set; }
        public static bool VisitedProciaTown { get; set; }
        public static bool VisitedProciaShipwreck { get; set; }
        public static bool VisitedProciaMine { get; set; }
        public static bool VisitedTravellersCave { get; set; }

        public static void Reset()
        {
            SkeletonMinerDefeated = false;
            Chapter1Complete = false;
            VisitedProciaTown = false;
            VisitedProciaShipwreck = false;
            VisitedProciaMine = false;
            VisitedTravellersCave = false;
        }

        public static class Intro
        {
            public static bool Dialog1Triggered { get; set; }
            public static bool Dialog2Triggered { get; set; }
            public static bool FightTriggered { get; set; }
            public static bool Dialog3Triggered { get; set; }
            public static bool Dialog4Triggered { get; set; }
        }

        public static class ProciaMine
        {
            public static bool BatsTriggered { get; set; }
        }

        public static string ToSaveState()
        {
            var builder = new StringBuilder();
            // This order defines the save format, and SetState reads the same positions. For
            // example, with only Chapter1Complete true the result is "0,1,0,0,0,0".
            builder.Append(SkeletonMinerDefeated ? "1," : "0,");
            builder.Append(Chapter1Complete ? "1," : "0,");
            builder.Append(VisitedProciaTown ? "1," : "0,");
            builder.Append(VisitedProciaShipwreck ? "1," : "0,");
            builder.Append(VisitedProciaMine ? "1," : "0,");
            builder.Append(VisitedTravellersCave ? "1," : "0,");

            // Six entries have always been appended by this point, so removing the last character
            // only drops the trailing comma.
            return builder.ToString().Substring(0, builder.ToString().Length - 1);
        }

        public static void SetState(string[] input)
        {
            // All flags are cleared first, so positions missing from a shorter array, such as one
            // with three entries, end up false.
            SkeletonMinerDefeated = false;
            Chapter1Complete = false;
            VisitedProciaTown = false;
            VisitedProciaShipwreck = false;
            VisitedProciaMine = false;
            VisitedTravellersCave = false;

            // Only the exact string "1" sets a flag; any other text, including " 1", leaves it
            // false.
            if (input.Length > 0)
                SkeletonMinerDefeated = input[0] == "1";

            if (input.Length > 1)
                Chapter1Complete = input[1] == "1";

            if (input.Length > 2)
                VisitedProciaTown = input[2] == "1";

            if (input.Length > 3)
                VisitedProciaShipwreck = input[3] == "1";

            if (input.Length > 4)
                VisitedProciaMine = input[4] == "1";

            if (input.Length > 5)
                VisitedTravellersCave = input[5] == "1";
        }
    }
}
