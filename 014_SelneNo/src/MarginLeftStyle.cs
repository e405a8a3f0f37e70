/// <summary>
/// Describes the margin-left style property.
/// </summary>
internal sealed class MarginLeftStyle : TypeNameReader
{
    /// <summary>
    /// Keyword table shared by every instance. It is built once in the static constructor, and
    /// GetKnownTypes returns this same registry.
    /// </summary>
    private static Registry<ValueBase> knownTypes;

    /// <summary>
    /// Initialize static fields
    /// </summary>
    static MarginLeftStyle()
    {
        knownTypes = new Registry<ValueBase>();
        // Only one keyword is registered for this property.
        knownTypes.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
    }

    /// <summary>
    /// Gets the property name.
    /// </summary>
    public override string CssName
    {
        get { return StringDecoder.DecodeString(312701965); }
    }

    /// <summary>
    /// Gets the described property.
    /// </summary>
    public override CssProperty Property
    {
        get { return CssProperty.MarginLeft; }
    }

    /// <summary>
    /// Gets a value indicating whether the property is inherited.
    /// </summary>
    public override bool IsInherited
    {
        get { return false; }
    }

    /// <summary>
    /// Gets the initial value.
    /// </summary>
    public override ValueBase InitialValue()
    {
        // The initial value is zero, not the Auto keyword registered above.
        return ValueCatalog.StandardProperties.Zero;
    }

    /// <summary>
    /// Gets the known keyword values.
    /// </summary>
    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }
}
