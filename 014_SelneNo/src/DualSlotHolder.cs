/// <summary>
/// Holds a source pair and a target holder
/// </summary>
internal sealed class DualSlotHolder : ElementContainer
{
    /// <summary>
    /// Backing field for the source slot; the typed and the untyped accessors both read and write
    /// it.
    /// </summary>
    private ObjectPair sourceHolder;
    private TargetHolder2 targetHolder;

    public ObjectPair GetSourceHolder()
    {
        return this.sourceHolder;
    }

    public void SetSourceHolder(ObjectPair value)
    {
        this.sourceHolder = value;
    }

    public TargetHolder2 GetTargetHolder()
    {
        return this.targetHolder;
    }

    public void SetTargetHolder(TargetHolder2 value)
    {
        this.targetHolder = value;
    }

    /// <summary>
    /// Untyped view of the source slot, returning the same reference that GetSourceHolder returns.
    /// </summary>
    private object GetSourceValue()
    {
        return this.GetSourceHolder();
    }

    private void SetSourceValue(object value)
    {
        // The cast throws InvalidCastException for a non-null value of another type, while null is
        // stored as is.
        this.SetSourceHolder((ObjectPair)value);
    }

    private object GetTargetValue()
    {
        return this.GetTargetHolder();
    }

    private void SetTargetValue(object value)
    {
        // Same rule as SetSourceValue: the value must be a TargetHolder2 or null.
        this.SetTargetHolder((TargetHolder2)value);
    }
}
