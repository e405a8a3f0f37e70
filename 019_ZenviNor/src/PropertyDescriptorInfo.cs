/// <summary>
/// Descriptor of the bottom-left border radius property.
/// </summary>
internal sealed class PropertyDescriptorInfo : PropertyRecordFactory
{
    /// <returns>The property keyword</returns>
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923508916);
    }

    /// <returns>The property type</returns>
    public override CssProperty GetValueType()
    {
        return CssProperty.BorderBottomLeftRadius;
    }

    /// <returns>Whether the property is constant</returns>
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        var values = new NodeList(new CodedValue[] { StyleCatalog.Primitives2.Initial });
        return values;
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        var values = new NodeList();
        while (accessor != null)
        {
            values.Add(base.CreateExpression(accessor, resolver));
            accessor = accessor.GetNext();
        }

        return values;
    }
}
