namespace ElysiumSkies.Common.Data
{
    /// <summary>
    /// Spell identifiers with explicit values 0 through 2.
    /// </summary>
    public enum SpellNames
    {
        Cure = 0,
        Fire = 1,
        VampiricDrain = 2,
    }
}
