internal sealed class LongRecord : RegisteredEntity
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
            return 93d;
        }
    }

    internal override string GetLabel()
    {
        // The label is looked up from the resource table each time it is called.
        return ResourceStrings2.GetString(-923452572);
    }
}
