/// <summary>
/// Resolves the bottom border width property: three width keywords from a shared table map to the
/// Thin, Medium and Thick values. The property is not inherited and defaults to Medium, and
/// resolution forces zero when the bottom border style is none or hidden before falling back to the
/// base resolver.
/// </summary>
internal sealed class BorderBottomWidthResolver : TokenResolver
{
    /// <summary>
    /// Built once by the static constructor and returned as is by GetEntries, so every instance
    /// shares the same three entries.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> borderBottomWidthDictionary;

    static BorderBottomWidthResolver()
    {
        borderBottomWidthDictionary = new NamedDictionary<ValueCodeBase>();
        borderBottomWidthDictionary.Set(StringTable.GetString(1522927503), CssValues.CssValueSet.Thin);
        borderBottomWidthDictionary.Set(StringTable.GetString(1522928250), CssValues.CssValueSet.Medium);
        borderBottomWidthDictionary.Set(StringTable.GetString(1522927515), CssValues.CssValueSet.Thick);
    }

    #region Constructors and Destructors

    public BorderBottomWidthResolver()
    {}

    #endregion

    #region Properties

    /// <summary>
    /// Gets the key name of CssProperty
    /// </summary>
    public override string PropertyName
    {
        get
        {
            return StringTable.GetString(1522937588);
        }
    }

    public override CssProperty2 PropertyId
    {
        get
        {
            return CssProperty2.BorderBottomWidth;
        }
    }

    public override bool IsInherited
    {
        get
        {
            return false;
        }
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.Medium;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return borderBottomWidthDictionary;
    }

    public override ValueCodeBase ResolveValue(StyleNode node, StyleResolver resolver, string value, StyleScope scope, ValueCodeBase parsedValue, int index)
    {
        // The bottom border style is computed for the same node first, because it overrides
        // whatever width was declared.
        ValueCodeBase borderStyle = resolver.ComputeValue(node, value, resolver.GetIndexByKey(CssProperty2.BorderBottomStyle));
        // Compared by reference, so only the shared None and Hidden instances match; either one
        // yields Zero even for an explicit thick width.
        if (ReferenceEquals(CssValues.CssValueSet.None, borderStyle) || ReferenceEquals(CssValues.CssValueSet.Hidden, borderStyle))
        {
            return CssValues.CssValueSet.Zero;
        }

        if (ReferenceEquals(parsedValue, CssValues.CssValueSet.Initial))
        {
            return CssValues.CssValueSet.Medium;
        }

        return base.ResolveValue(node, resolver, value, scope, parsedValue, index);
    }
    #endregion
}
