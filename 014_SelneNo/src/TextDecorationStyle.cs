/// <summary>
/// Describes the text decoration skip style property.
/// </summary>
internal sealed class TextDecorationStyle : NamedValueReader
{
    private static Registry<ValueBase> properties;

    /// <summary>
    /// The keyword table is built once for the type and shared by every instance through GetLookup.
    /// </summary>
    static TextDecorationStyle()
	{
		properties = new Registry<ValueBase>();
		properties.Register(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
		properties.Register(StringDecoder.DecodeString(312700075), ValueCatalog.StandardProperties.Objects);
		properties.Register(StringDecoder.DecodeString(312700093), ValueCatalog.StandardProperties.Spaces);
		properties.Register(StringDecoder.DecodeString(312699982), ValueCatalog.StandardProperties.Ink);
		properties.Register(StringDecoder.DecodeString(312699972), ValueCatalog.StandardProperties.Edges);
		properties.Register(StringDecoder.DecodeString(312703015), ValueCatalog.StandardProperties.BoxDecoration);
	}

    /// <summary>
    /// Gets the property name.
    /// </summary>
    public override string GetName()
    {
        return StringDecoder.DecodeString(312676849);
    }

    /// <summary>
    /// Gets the property kind.
    /// </summary>
    public override CssProperty GetKind()
    {
        return CssProperty.TextDecorationSkip;
    }

    /// <summary>
    /// Gets whether an empty value is allowed.
    /// </summary>
    /// <returns>Returns True.</returns>
    public override bool IsEmptyAllowed()
    {
        return true;
    }

    /// <summary>
    /// Gets the initial value.
    /// </summary>
    public override ValueBase CreateRoot()
    {
        // The initial value is Objects, not None.
        return ValueCatalog.StandardProperties.Objects;
    }

    /// <summary>
    /// Gets the known keywords.
    /// </summary>
    public override Registry<ValueBase> GetLookup()
    {
        return properties;
    }
}
