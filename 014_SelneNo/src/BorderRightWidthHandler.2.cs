/// <summary>
/// Resolves the right border width. A static map holds three keyword-to-value pairs, and
/// GetDefaultValue gives aubf. ResolveComputedValue first looks up the node's computed
/// BorderRightStyle: if that is auae or audy the width becomes atzc whatever value was given,
/// otherwise aubt becomes aubf and any other value goes on to the base TokenResolver.
/// </summary>
internal sealed class BorderRightWidthHandler : TokenResolver
{
    /// <summary>
    /// Filled once by the static constructor and shared by all instances; GetEntries hands out this
    /// same instance, so a change made through any caller is seen by every handler.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> keywords;

    static BorderRightWidthHandler()
    {
        keywords = new NamedDictionary<ValueCodeBase>();
        keywords.czgu(StringTable.GetString(1522927503), CssValues.CssValueSet.aube);
        keywords.czgu(StringTable.GetString(1522928250), CssValues.CssValueSet.aubf);
        keywords.czgu(StringTable.GetString(1522927515), CssValues.CssValueSet.aubg);
    }

    public BorderRightWidthHandler()
    {
    }

    public override string GetPropertyName()
    {
        return StringTable.GetString(1522937373);
    }

    public override CssProperty2 GetBorderProperty()
    {
        return CssProperty2.BorderRightWidth;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.aubf;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return keywords;
    }

    public override ValueCodeBase ResolveComputedValue(StyleNode node, StyleResolver resolver, string key, StyleScope scope, ValueCodeBase value, int depth)
    {
        // The style is computed before value is looked at, so the style test wins even when value
        // is aubt.
        var borderStyle = resolver.ComputeValue(node, key, resolver.GetIndexByKey(CssProperty2.BorderRightStyle));
        // The (object) casts make these identity comparisons against the shared value instances,
        // so an equal but separate instance would not match.
        if ((object)CssValues.CssValueSet.auae == (object)borderStyle || (object)CssValues.CssValueSet.audy == (object)borderStyle)
        {
            return CssValues.CssValueSet.atzc;
        }

        // Reached only when the style is neither auae nor audy.
        if ((object)value == (object)CssValues.CssValueSet.aubt)
        {
            return CssValues.CssValueSet.aubf;
        }

        return base.ResolveComputedValue(node, resolver, key, scope, value, depth);
    }
}
