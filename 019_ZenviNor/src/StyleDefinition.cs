/// <summary>
/// Non-constant property factory for BorderImageOutset whose default value is a one-item list
/// holding zero.
/// </summary>
internal sealed class StyleDefinition : PropertyRecordFactory
{
    public override string Keyword() => ResourceStrings2.GetString(-923508981);
    public override CssProperty GetValueType() => CssProperty.BorderImageOutset;
    public override bool IsConstant() => false;
 
    public override CodedValue CreateDefault()
    {
        return new NodeList(new[] {
            StyleCatalog.Primitives2.Zero,
        });
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        var integration = new NodeList();
        // Walks the accessor chain via GetNext until null and adds one base-built value per link,
        // so a null accessor gives an empty list.
        for (; accessor != null; accessor = accessor.GetNext ())
        {
            integration.Add(base.CreateExpression(accessor, resolver));
        }
        return integration;
    }
}
