/// <summary>
/// Describes a non-inherited CSS property whose default is a one-item ValueList. It builds its
/// value by collecting one base result per node down the chain of first children.
/// </summary>
internal sealed class BorderBottomRightRadiusDescriptor : CssProperty {
    public BorderBottomRightRadiusDescriptor()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Name()
    {
        return StringTable.GetString(1522947108);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Property()
    {
        return CssProperty2.BorderBottomRightRadius;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInheritable()
    {
        return false;
    }

    public override ValueCodeBase DefaultValue()
    {
        return new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.atzc });
    }

    public override ValueCodeBase CollectValues(INodeTree node, StyleResolver resolver)
    {
        ValueList values = new ValueList();
        // Walks from node to its first child, then to that child's first child, until null. A null
        // start yields an empty list.
        for (; node != null; node = node.GetFirstChild())
        {
            values.ckhk(base.CollectValues(node, resolver));
        }

        return values;
    }
}
