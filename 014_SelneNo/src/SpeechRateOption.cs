/// <summary>
/// Defines the speech-rate keyword property, with its code string, CssProperty2.SpeechRate, no flag
/// and Medium as its default. GetEntries exposes a static table that maps seven keyword strings to
/// values from XSlow to Slower. ResolveToken lets the base class resolve a token, then rejects
/// numeric results whose GetCode2 is not 1.
/// </summary>
internal sealed class SpeechRateOption : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    /// <summary>
    /// The keyword table is built once for the type, and every instance returns that same
    /// dictionary from GetEntries rather than a copy.
    /// </summary>
    static SpeechRateOption()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522938180), CssValues.CssValueSet.XSlow);
        entries.Set(StringTable.GetString(1522940589), CssValues.CssValueSet.Slow);
        entries.Set(StringTable.GetString(1522928250), CssValues.CssValueSet.Medium);
        entries.Set(StringTable.GetString(1522940566), CssValues.CssValueSet.Fast);
        entries.Set(StringTable.GetString(1522938187), CssValues.CssValueSet.XFast);
        entries.Set(StringTable.GetString(1522938174), CssValues.CssValueSet.Faster);
        entries.Set(StringTable.GetString(1522938157), CssValues.CssValueSet.Slower);
    }

    public override string Code
    {
        get { return StringTable.GetString(1522935115); }
    }

    public override CssProperty2 Rate
    {
        get { return CssProperty2.SpeechRate; }
    }

    public override bool IsFlagged
    {
        get { return false; }
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.Medium;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }

    public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
    {
        ValueCodeBase value = base.ResolveToken(node, resolver);
        // A NumericValue passes only when GetCode2 returns 1, and any other numeric result raises
        // a value error built from the node's depth. Results that are not numeric are returned
        // unchanged.
        if (value is NumericValue && ((TypedRecord)(object)value).GetCode2() != 1)
        {
            throw ErrorFactory.CreateValueError(node.GetDepth());
        }

        return value;
    }
}
