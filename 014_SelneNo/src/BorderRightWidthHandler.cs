/// <summary>
/// Represents the CSS border-right-width property.
/// </summary>
internal sealed class BorderRightWidthHandler : TypeNameReader
{
    private static Registry<ValueBase> knownValues;

	/// <summary>
	/// Initializes the <see cref="BorderRightWidthHandler"/> class.
	/// </summary>
	static BorderRightWidthHandler()
    {
        // Three keywords are registered once for the whole type; GetKnownTypes returns this shared
        // instance.
        knownValues = new Registry<ValueBase>();
        knownValues.ceqf(StringDecoder.DecodeString(312695552), ValueCatalog.StandardProperties.bvkh);
        knownValues.ceqf(StringDecoder.DecodeString(312694573), ValueCatalog.StandardProperties.bvki);
        knownValues.ceqf(StringDecoder.DecodeString(312695564), ValueCatalog.StandardProperties.bvkj);
    }

    public override string? GetName()
    {
        return StringDecoder.DecodeString(312701682);
    }
	
    public override CssProperty? GetPropertyId()
    {
        return CssProperty.BorderRightWidth;
    }
	
    public override bool IsInherited()
    {
        return false;
    }
	
    public override ValueBase GetDefaultValue()
    {
        // The default is the same value registered for the second keyword and returned for one
        // specified value below.
        return ValueCatalog.StandardProperties.bvki;
    }
	
    public override Registry<ValueBase>? GetKnownTypes()
    {
        return knownValues;
    }

    /// <summary>
    /// Resolves the property value.
    /// </summary>
    /// <param name="tokenizer">The document container.</param>
    /// <param name="cssContext">The parse context.</param>
    /// <param name="selector">The selector.</param>
    /// <param name="image">The item table.</param>
    /// <param name="fontStyle">The specified value.</param>
    /// <param name="rightValue">The value index.</param>
    /// <returns>ValueBase.</returns>
    public override ValueBase ResolveValue(IDocumentContainer? tokenizer, ParseContext cssContext, string selector, ItemTable image, ValueBase fontStyle, int rightValue)
    {
        // The resolved border-right-style is checked first, so it overrides any specified width.
        ValueBase right = cssContext.cshh(tokenizer, selector, cssContext.cshl(CssProperty.BorderRightStyle));
        // Either of these two style values forces a fixed width, whatever width was specified.
        if (ReferenceEquals(ValueCatalog.StandardProperties.bvjh, right) || ReferenceEquals(ValueCatalog.StandardProperties.bvnb, right))
        {
            return ValueCatalog.StandardProperties.bvif;
        }
        // This specified value maps to the default width instead of going through the base
        // resolution.
        if (ReferenceEquals(ValueCatalog.StandardProperties.bvkw, fontStyle))
        {
            return ValueCatalog.StandardProperties.bvki;
        }
        return base.ResolveValue(tokenizer, cssContext, selector, image, fontStyle, rightValue);
    }
}
