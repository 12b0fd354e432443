/*
 * Defines the bronze merit for walking at least ten steps. Validate reads the global step counter
 * and marks the merit unlocked once the counter reaches 10.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Merits.Bronze
{
    public class WalkTenStepsMerit : Merit
    {
        #region Constructors

        public WalkTenStepsMerit()
        {
            Id = 0;
            Name = "First steps...";
            Icon = UIIcons.Boot;
            Type = MeritType.Bronze;
            IsSecret = false;
            Description = "Walked 10 steps.";
        }

        #endregion

        #region Methods

        public override bool Validate()
        {
            // Below 10 the method returns false without touching IsUnlocked, so an earlier unlock
            // is not reverted.
            if (Globals.Steps < 10)
                return false;
            IsUnlocked = true;
            return true;
        }

        #endregion
    }
}
