internal sealed class FixedValueDescriptor : RegisteredEntity
{
    /// <summary>
    /// Gets the value.
    /// </summary>
    internal override double GetValue()
    {
        // A fixed value returned the same way for every instance.
        return 152d;
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452185);
    }
}
