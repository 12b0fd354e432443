/*
 * Enemy battle states numbered 0 to 5, from Full through Dead to Win.
 */
namespace ElysiumSkies.Common.Data
{
    public enum EnemyBattleStates
    {
        Full = 0,
        Percent75 = 1,
        Percent50 = 2,
        Percent25 = 3,
        Dead = 4,
        Win = 5
    }
}
