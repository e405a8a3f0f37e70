/// <summary>
/// Describes the BorderBottomRightRadius property: its keyword comes from a resource string and its
/// default is a one-item NodeList. CreateExpression walks a linked chain of values and builds each
/// one through the base factory, keeping their order.
/// </summary>
internal sealed class BorderBottomRightRadiusWalker : PropertyRecordFactory
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923508948);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.BorderBottomRightRadius;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return new NodeList(new CodedValue[1]
        {
            StyleCatalog.Primitives2.fjrr
        });
    }

    public override CodedValue CreateExpression(IValueAccessor value, StyleResolver resolver)
    {
        NodeList list = new NodeList();
        // A null value at the start gives an empty NodeList and never calls the base factory.
        while (value != null)
        {
            list.Add(base.CreateExpression(value, resolver));
            value = value.__n645b89b8844a44c3ceaa77aa();
        }

        return list;
    }
}
