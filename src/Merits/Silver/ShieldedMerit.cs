/*
 * Defines the silver merit for finding a shield. Validate unlocks it when the global player
 * reports having the sigil shield.
 */
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Merits.Silver
{
    public class ShieldedMerit : Merit
    {
        #region Constructors

        public ShieldedMerit()
        {
            Id = 4;
            Name = "Shielded";
            Icon = UIIcons.WoodenShield;
            Type = MeritType.Silver;
            IsSecret = false;
            Description = "Found a shield";
        }

        #endregion

        #region Methods

        public override bool Validate()
        {
            // Globals.Player is dereferenced directly, so it must be non-null here; a false result
            // leaves IsUnlocked unchanged.
            if (!Globals.Player.HasSigilShield)
                return false;
            IsUnlocked = true;
            return true;
        }

        #endregion
    }
}
