namespace ElysiumSkies.Common.Data
{
    /// <summary>
    /// Combat phases, numbered in declared order from Waiting at 0.
    /// </summary>
    public enum CombatState
    {
        Waiting,
        Attacking,
        EnemyAttack,
        SelectMagic,
        UseMagic,
        SelectItem,
        UseItem,
        Running
    }
}
