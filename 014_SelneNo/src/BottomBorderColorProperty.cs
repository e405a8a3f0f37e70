/// <summary>
/// Bottom border colour property: it is not inherited, defaults to currentColor, and has its own
/// style name and colour slot.
/// </summary>
internal sealed class BottomBorderColorProperty : CssColorParser
{
    public BottomBorderColorProperty()
    {
    }

    public override string GetStyleName()
    {
        return StringTable.GetString(1522937800);
    }

    public override CssProperty2 GetDefaultColor()
    {
        return CssProperty2.BorderBottomColor;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.CurrentColor;
    }

    public override ValueCodeBase ResolveColorDefault(StyleNode node, StyleResolver resolver, string text, StyleScope scope, ValueCodeBase value, int index)
    {
        // Falls back to the element's own colour when no explicit border colour is given.
        if (value == null || object.ReferenceEquals(CssValues.CssValueSet.CurrentColor, value) || object.ReferenceEquals(CssValues.CssValueSet.Initial, value))
        {
            // Null, currentColor and initial all compute the node's Color property value, passing
            // the resolver's index for Color rather than this property's own index argument.
            return resolver.ComputeValue(node, text, resolver.GetIndexByKey(CssProperty2.Color));
        }

        // Any explicit colour keeps the base class resolution.
        return base.ResolveColorDefault(node, resolver, text, scope, value, index);
    }
}
