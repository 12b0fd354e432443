/*
 * Defines a secret gold merit that Validate unlocks once WorldState records the Skeleton Miner as
 * defeated. That flag is set by the completion callback of the pickaxe chest's forced encounter.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Common.Merits.Gold
{
    public class BoneToPickMerit : Merit
    {
        #region Constructors

        public BoneToPickMerit()
        {
            Id = 2;
            Name = "Bone to pick";
            Icon = UIIcons.Pickaxe;
            Type = MeritType.Gold;
            IsSecret = true;
            Description = "Defeated the Skeleton Miner";
        }

        #endregion

        #region Methods

        public override bool Validate()
        {
            // While the boss flag is unset, the method returns false without clearing IsUnlocked.
            if (!WorldState.SkeletonMinerDefeated)
                return false;
            IsUnlocked = true;
            return true;
        }

        #endregion
    }
}
