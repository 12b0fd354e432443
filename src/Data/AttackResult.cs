namespace ElysiumSkies.Common.Data
{
    /// <summary>
    /// Carries one attack's damage amount and its attack type.
    /// </summary>
    public class AttackResult
    {
        public int Damage { get; set; }
        public AttackType AttackType { get; set; }

        public AttackResult()
        {
        }
    }
}
