/// <summary>
/// Describes the non-inherited border-right colour property, whose default is the shared
/// CurrentColor value. When resolving, a null value, or the exact CurrentColor or Initial instance
/// (compared by reference), is replaced by the node's computed Color property, which the resolver
/// looks up by key. Any other value is resolved by the base colour parser.
/// </summary>
internal sealed class BorderRightColorFormat : CssColorParser
{
    public BorderRightColorFormat()
    {
    }

    public override string Name
    {
        get
        {
            return StringTable.GetString(1522937809);
        }
    }

    public override CssProperty2 Property
    {
        get
        {
            return CssProperty2.BorderRightColor;
        }
    }

    public override bool IsInherited
    {
        get
        {
            return false;
        }
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.CurrentColor;
    }

    public override ValueCodeBase ResolveColorDefault(StyleNode node, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase value, int index)
    {
        if (value == null || (object)CssValues.CssValueSet.CurrentColor == (object)value || (object)CssValues.CssValueSet.Initial == (object)value)
        {
            return resolver.ComputeValue(node, name, resolver.GetIndexByKey(CssProperty2.Color));
        }

        return base.ResolveColorDefault(node, resolver, name, scope, value, index);
    }
}
