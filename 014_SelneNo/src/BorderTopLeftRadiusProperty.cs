/// <summary>
/// Defines a non-inherited style property whose initial value is a one-item list holding the shared
/// zero value, and whose computed value is a list built from the given node and its chain of first
/// children.
/// </summary>
internal sealed class BorderTopLeftRadiusProperty : CssProperty
{
    
    public BorderTopLeftRadiusProperty() : base()
    {
    }

    public override string Name()
    {
        return StringTable.GetString(1522947948);
    }

    public override CssProperty2 Identifier()
    {
        return CssProperty2.BorderTopLeftRadius;
    }

    public override bool IsInherited()
    {
        return false;
    }
    

    public override ValueCodeBase GetInitialValues()
    {
        return new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.Zero });
    }

    public override ValueCodeBase ComputeValues(INodeTree a, StyleResolver b)
    {
        ValueList c = new ValueList();
        // A null node gives an empty list. Otherwise the list has one entry per node, starting
        // with the given node and stopping after the first node that has no child.
        while (a != null)
        {
            c.Add(base.ComputeValues(a, b));
            a = a.GetFirstChild();
        }

        return c;
    }
}
