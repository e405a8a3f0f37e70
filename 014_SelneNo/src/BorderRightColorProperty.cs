/// <summary>
/// Describes border-right-color, which is not inherited and defaults to
/// ValueCatalog.StandardProperties.bwjz. ResolveValue treats a null value, that default or bvkw as
/// the current Color property and resolves it through the context's cshh and cshl; any other value
/// goes to the base class.
/// </summary>
internal sealed class BorderRightColorProperty : ColorSpecBase
{
    public override string GetPropertyName()
    {
        return "border-right-color";
    }

    public override CssProperty GetAttribute()
    {
        return CssProperty.BorderRightColor;
    }

    public override bool IsInheritable()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.bwjz;
    }

    public override ValueBase ResolveValue(IDocumentContainer container, ParseContext context, string name, ItemTable table, ValueBase value, int flags)
    {
        if (value == null || (object)value == ValueCatalog.StandardProperties.bwjz || (object)value == ValueCatalog.StandardProperties.bvkw)
        {
            return context.cshh(container, name, context.cshl(CssProperty.Color));
        }

        return base.ResolveValue(container, context, name, table, value, flags);
    }
}
