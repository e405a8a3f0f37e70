internal sealed partial class OptionBinding : TypedWrapper
{
    /// <summary>
    /// These readonly fields can be assigned only during construction, so source, owner and locked
    /// stay fixed for the object's lifetime.
    /// </summary>
    private readonly WeightedOwner source;

    private readonly ConverterMode owner;

    private readonly bool locked;

    internal static OptionBinding Create(CodedValue value)
    {
        return new OptionBinding(value);
    }

    /// <summary>
    /// HasLock and IsUnlocked always return opposite values of the same field.
    /// </summary>
    public bool HasLock()
    {
        return locked;
    }

    public bool IsUnlocked()
    {
        return !locked;
    }

    public ConverterMode GetOwner()
    {
        return owner;
    }

    public WeightedOwner GetSource()
    {
        return source;
    }
}
