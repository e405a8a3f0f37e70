internal sealed class ShortRecord2 : ItemKindBase
{
    /// <summary>
    /// Gets the proportion.
    /// </summary>
    /// <value>
    /// The proportion.
    /// </value>
    internal override double Proportion
    {
        get
        {
            // Fixed proportion value reported for this record kind.
            return 19d;
        }
    }
}
