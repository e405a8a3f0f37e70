/// <summary>
/// Describes the non-inherited BoxSizing property. It accepts exactly two keywords, held in a
/// static table that the static constructor fills once and that every instance shares. Its default
/// is aunb, the value of the second keyword.
/// </summary>
internal sealed class BoxSizingDescriptor : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> keywords;

    static BoxSizingDescriptor()
    {
        BoxSizingDescriptor.keywords = new NamedDictionary<ValueCodeBase>();
        // Each keyword string maps to one shared CssValueSet entry, and the second entry is also
        // what DefaultValue returns.
        BoxSizingDescriptor.keywords.Set(StringTable.GetString(1522927216), CssValues.CssValueSet.aumz);
        BoxSizingDescriptor.keywords.Set(StringTable.GetString(1522927197), CssValues.CssValueSet.aunb);
    }

    public BoxSizingDescriptor()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string DisplayName()
    {
        return StringTable.GetString(1522947856);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Id()
    {
        return CssProperty2.BoxSizing;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.aunb;
    }

    public override NamedDictionary<ValueCodeBase> KeywordValues()
    {
        return BoxSizingDescriptor.keywords;
    }
}
