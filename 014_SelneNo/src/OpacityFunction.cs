/// <summary>
/// Describes the opacity property to the style system: its function name, property and default, how
/// a node turns into a value, and how results are limited to the 0 to 1 range.
/// </summary>
internal sealed class OpacityFunction : AbstractTypeResolver
{
    public OpacityFunction()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetFunctionName()
    {
        return StringTable.GetString(1522947004);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetStyleProperty()
    {
        return CssProperty2.Opacity;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInverted()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.atzd;
    }

    /// <summary>
    /// The node's depth picks the source: 12 gives a fixed value, 14 wraps GetWeight() and 13 wraps
    /// GetIndex() as numbers. Any other depth throws the error built by ErrorFactory.
    /// </summary>
    public override ValueCodeBase ResolveType(INodeTree node, StyleResolver resolver)
    {
        switch (node.GetDepth())
        {
            case 12:
                return CssValues.CssValueSet.atzb;
            case 14:
                return new NumericValue(node.GetWeight(), 1);
            case 13:
                return new NumericValue(node.GetIndex(), 1);
            default:
                throw ErrorFactory.azbe(node.GetDepth());
        }
    }

    /// <summary>
    /// Values below 0 become atzc, and values above 1 become atzd, which is also the default.
    /// Values in range pass unchanged. Example: 1.5 gives atzd, -0.2 gives atzc and 0.4 is kept.
    /// The base result must be a NumericValue or the cast throws.
    /// </summary>
    public override ValueCodeBase EvaluateClamped(StyleNode styleNode, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase fallback, int index)
    {
        NumericValue value = (NumericValue)base.EvaluateClamped(styleNode, resolver, name, scope, fallback, index);
        float num = value.GetValue(value.abgv());
        if (num < 0f)
        {
            return CssValues.CssValueSet.atzc;
        }
        if (num > 1f)
        {
            return CssValues.CssValueSet.atzd;
        }
        return value;
    }
}
