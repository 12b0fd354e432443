/*
 * Defines a secret platinum merit whose Validate unlocks it once the Chapter1Complete flag in
 * WorldState is set.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Merits.Platinum
{
    public class FinishChapter1Merit : Merit
    {
        #region Constructors

        public FinishChapter1Merit()
        {
            Id = 1;
            Name = "Onwards to Ithara...";
            Icon = UIIcons.Map;
            Type = MeritType.Platinum;
            IsSecret = true;
            Description = "Finished Chapter 1";
        }

        #endregion

        #region Methods

        public override bool Validate()
        {
            // Validate only ever sets IsUnlocked to true, so a false result leaves any earlier
            // unlock in place.
            if (!WorldState.Chapter1Complete)
                return false;
            IsUnlocked = true;
            return true;
        }

        #endregion
    }
}
