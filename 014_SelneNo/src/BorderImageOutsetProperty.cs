/// <summary>
/// Defines a non-inherited CSS property whose initial value is a one-item ValueList. ComputeValue
/// walks from the given node down through each first child and passes the base computed value of
/// every visited node to the list's ckhk. A null node yields an empty list.
/// </summary>
internal sealed class BorderImageOutsetProperty : CssProperty
{
    public override string GetPropertyName()
    {
        return StringTable.GetString(1522947079);
    }

    public override CssProperty2 GetPropertyId()
    {
        return CssProperty2.BorderImageOutset;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetInitialValue()
    {
        return new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.atzc });
    }

    public override ValueCodeBase ComputeValue(INodeTree node, StyleResolver resolver)
    {
        ValueList borderImageOutsetValue = new ValueList();
        while (node != null)
        {
            borderImageOutsetValue.ckhk(base.ComputeValue(node, resolver));
            node = node.GetFirstChild();
        }
        return borderImageOutsetValue;
    }
}
