/// <summary>
/// Resolves the bottom border colour, falling back to the element's colour.
/// </summary>
internal sealed class BorderBottomColorProperty : ColorValueResolver
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514120);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.BorderBottomColor;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        // The default is the current-colour keyword, which ResolveExpression later swaps for the
        // element's computed colour.
        return StyleCatalog.Primitives2.CurrentColor;
    }

    public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string name, ObjectFlagTable flags, CodedValue value, int index)
    {
        // A missing value, the current-colour keyword or the initial keyword all resolve to the
        // computed value of the color property, looked up through the same resolver and store
        // under the given name.
        if (value == null
            || object.ReferenceEquals(StyleCatalog.Primitives2.CurrentColor, value)
            || object.ReferenceEquals(StyleCatalog.Primitives2.Initial, value))
        {
            return resolver.GetComputedValue(store, name, resolver.GetPropertyIndex(CssProperty.Color));
        }

        // Any other value goes through the ordinary colour resolution of the base class.
        return base.ResolveExpression(store, resolver, name, flags, value, index);
    }
}
