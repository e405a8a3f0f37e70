/// <summary>
/// Supplies the settings for the non-inherited bottom-right border radius property: its name comes
/// from a decoded string, and its initial value is a one-item OptionList. ComputeValue collects one
/// base-computed value for each node in the chain.
/// </summary>
internal sealed class BorderBottomRightRadiusHandler : IListItemBase2
{
    public override string GetPropertyName()
    {
        return StringDecoder.DecodeString(312674539);
    }

    public override CssProperty GetCssProperty()
    {
        return CssProperty.BorderBottomRightRadius;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueBase GetInitialValue()
    {
        return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.bvif });
    }

    public override ValueBase ComputeValue(Context2 node, ParseContext context)
    {
        OptionList values = new OptionList();
        // Follows Next until null, so a null starting node gives an empty list. Each node adds
        // exactly one base-computed entry, in chain order.
        for (; node != null; node = node.Next())
        {
            values.Add(base.ComputeValue(node, context));
        }
        return values;
    }
}
