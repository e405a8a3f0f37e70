/// <summary>
/// Defines a non-inherited color property keyed CssProperty.BorderBottomColor whose initial value
/// is ValueCatalog.StandardProperties.bwjz. ResolveValue handles null and the exact bwjz or bvkw
/// instances, compared by reference, by passing context.cshl(CssProperty.Color) to context.cshh;
/// any other value goes to the base ColorSpecBase resolution.
/// </summary>
internal sealed class LonghandRule : ColorSpecBase
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312701791);
    }

    public override CssProperty GetPropertyKey()
    {
        return CssProperty.BorderBottomColor;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueBase GetInitialValue()
    {
        return ValueCatalog.StandardProperties.bwjz;
    }

    public override ValueBase ResolveValue(IDocumentContainer container, ParseContext context, string name, ItemTable table, ValueBase value, int index)
    {
        if (value == null
            || ReferenceEquals(ValueCatalog.StandardProperties.bwjz, value)
            || ReferenceEquals(ValueCatalog.StandardProperties.bvkw, value))
        {
            return context.cshh(container, name, context.cshl(CssProperty.Color));
        }

        return base.ResolveValue(container, context, name, table, value, index);
    }
}
