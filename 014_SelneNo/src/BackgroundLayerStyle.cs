/// <summary>
/// Resolves a background colour property whose default is Transparent, mapping null and initial to
/// transparent and currentColor to the element's resolved color.
/// </summary>
internal sealed class BackgroundLayerStyle : ColorSpecBase
{
    public override string GetLayerName()
    {
        return StringDecoder.DecodeString(312701079);
    }

    public override CssProperty GetBlendMode()
    {
        return CssProperty.BackgroundColor;
    }

    public override bool IsReversed()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.Transparent;
    }

    public override ValueBase ResolveValue(IDocumentContainer container, ParseContext context, string name, ItemTable items, ValueBase value, int index)
    {
        // References are compared, so only the shared catalog instances count. A null value or
        // Initial becomes Transparent and still passes through the base resolution.
        if (value == null || (object)ValueCatalog.StandardProperties.Initial == (object)value)
        {
            value = ValueCatalog.StandardProperties.Transparent;
        }
        else if ((object)ValueCatalog.StandardProperties.CurrentColor == (object)value)
        {
            // Returns the resolved Color property right away and skips the base resolution.
            return context.ResolvePropertyValue(container, name, context.GetPropertyValue(CssProperty.Color));
        }

        return base.ResolveValue(container, context, name, items, value, index);
    }
}
