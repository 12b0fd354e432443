/*
 * Defines the diamond merit for visiting the Procia locations. Validate unlocks it only when all
 * four visit flags in WorldState are set.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Merits.Diamond
{
    public class ProciaTravellerMerit : Merit
    {
        #region Constructors

        public ProciaTravellerMerit()
        {
            Id = 3;
            Name = "Procia Traveller";
            Icon = UIIcons.Compass;
            Type = MeritType.Diamond;
            IsSecret = false;
            Description = "Visited all location on Procia";
        }

        #endregion

        #region Methods

        public override bool Validate()
        {
            // A single unvisited location fails the check and leaves IsUnlocked as it was. The
            // flags are only read here, never changed.
            if (!WorldState.VisitedProciaMine ||
                !WorldState.VisitedProciaShipwreck ||
                !WorldState.VisitedProciaTown ||
                !WorldState.VisitedTravellersCave)
                return false;
            IsUnlocked = true;
            return true;
        }

        #endregion
    }
}
