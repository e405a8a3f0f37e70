/// <summary>
/// Describes the border top right radius CSS property, which is not constant. Its default is a
/// one-item list holding Zero. Parsing follows the accessor chain through GetNext and adds each
/// value's base expression to a NodeList, so a null accessor yields an empty list.
/// </summary>
internal sealed class BorderTopRightRadiusProperty : PropertyRecordFactory
{
    public override string Keyword() => ResourceStrings2.GetString(-923512745);

    public override CssProperty GetValueType() => CssProperty.BorderTopRightRadius;

    public override bool IsConstant() => false;

    public override CodedValue CreateDefault()
    {
        return new NodeList(new CodedValue[] { StyleCatalog.Primitives2.Zero });
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        NodeList list = new NodeList();
        for (; accessor != null; accessor = accessor.GetNext())
        {
            list.Add(base.CreateExpression(accessor, resolver));
        }

        return list;
    }
}
