/// <summary>
/// Describes the cue-before style property.
/// </summary>
internal sealed class CueBeforeStyle : RecordValueReader
{
    /// <summary>
    /// Keyword table built once in the static constructor. GetLookup returns this same instance to
    /// every caller.
    /// </summary>
    private static Registry<ValueBase> lookup;

    /// <summary>
    /// Initialize static fields
    /// </summary>
    static CueBeforeStyle()
    {
        lookup = new Registry<ValueBase>();
        // None is the only registered keyword, and it is also the initial value from CreateRoot.
        lookup.Add(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
    }

    /// <summary>
    /// Gets the property name.
    /// </summary>
    public override string GetName
    {
        get { return StringDecoder.DecodeString(312702424); }
    }

    /// <summary>
    /// Gets the described property.
    /// </summary>
    public override CssProperty GetKind
    {
        get { return CssProperty.CueBefore; }
    }

    /// <summary>
    /// Gets a value indicating whether an empty value is allowed.
    /// </summary>
    public override bool IsEmptyAllowed
    {
        // Returning false means an empty value is not accepted for this property.
        get { return false; }
    }

    /// <summary>
    /// Gets the initial value.
    /// </summary>
    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.None;
    }

    /// <summary>
    /// Gets the known keyword values.
    /// </summary>
    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
