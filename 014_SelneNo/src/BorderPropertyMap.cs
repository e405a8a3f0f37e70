internal sealed class BorderPropertyMap : NamedValueReader
{
    private static Registry<ValueBase> lookup;
    /// <summary>
    /// Built once per type. Keys map to the shared StandardProperties instances.
    /// </summary>
    static BorderPropertyMap()
    {
        lookup = new Registry<ValueBase>();
        lookup.AddValue(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
        lookup.AddValue(StringDecoder.DecodeString(312694801), ValueCatalog.StandardProperties.Hidden);
        lookup.AddValue(StringDecoder.DecodeString(312695716), ValueCatalog.StandardProperties.Dotted);
        lookup.AddValue(StringDecoder.DecodeString(312695699), ValueCatalog.StandardProperties.Dashed);
        lookup.AddValue(StringDecoder.DecodeString(312695672), ValueCatalog.StandardProperties.Solid);
        lookup.AddValue(StringDecoder.DecodeString(312695737), ValueCatalog.StandardProperties.Double);
        lookup.AddValue(StringDecoder.DecodeString(312695626), ValueCatalog.StandardProperties.Groove);
        lookup.AddValue(StringDecoder.DecodeString(312695652), ValueCatalog.StandardProperties.Ridge);
        lookup.AddValue(StringDecoder.DecodeString(312695647), ValueCatalog.StandardProperties.Inset);
        lookup.AddValue(StringDecoder.DecodeString(312695635), ValueCatalog.StandardProperties.Outset);
    }
    /// <summary>
    /// Gets the name of the property.
    /// </summary>
    /// <returns>The name.</returns>
    public override string GetName()
    {
        return StringDecoder.DecodeString(312701709);
    }
    /// <summary>
    /// Gets the kind of the property.
    /// </summary>
    /// <returns>The property kind.</returns>
    public override CssProperty GetKind()
    {
        // Reports BorderTopStyle whichever border this instance handles.
        return CssProperty.BorderTopStyle;
    }
    /// <summary>
    /// Gets a value indicating whether an empty value is allowed.
    /// </summary>
    /// <returns><c>false</c>.</returns>
    public override bool IsEmptyAllowed()
    {
        // An empty value is never accepted.
        return false;
    }
    /// <summary>
    /// Gets the initial value.
    /// </summary>
    public override ValueBase CreateRoot()
    {
        // None is both the initial value and what Initial resolves to.
        return ValueCatalog.StandardProperties.None;
    }
    /// <summary>
    /// Gets the known values.
    /// </summary>
    /// <returns>The known values.</returns>
    public override Registry<ValueBase> GetLookup()
    {
        // Returns the shared static table; changes to it affect every instance.
        return lookup;
    }
    /// <summary>
    /// Resolves the value.
    /// </summary>
    /// <param name="container">The document container.</param>
    /// <param name="context">The parse context.</param>
    /// <param name="text">The text.</param>
    /// <param name="table">The item table.</param>
    /// <param name="value">The value.</param>
    /// <param name="index">The index.</param>
    public override ValueBase ResolveFont(IDocumentContainer container, ParseContext context, string text, ItemTable table, ValueBase value, int index)
    {
        // Reference comparison: only the exact Initial instance maps to None, and everything else
        // goes to the base.
        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Initial))
        {
            return ValueCatalog.StandardProperties.None;
        }
        return base.ResolveFont(container, context, text, table, value, index);
    }
}
