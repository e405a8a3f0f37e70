/// <summary>
/// Wraps all children of a node's nearest matching ancestor in a new element. FindGroupContainer
/// climbs through Data() from targetNode.Data() until a name matches one of two names.
/// ApplyGroupChange gives the wrapper fixed attributes, two numeric ones set to 100, and replaces
/// the first with the container's own number and unit when its source has that property. It then
/// moves the children in order into the wrapper and adds the wrapper as the container's only child.
/// IsSameTarget counts two group commands as one when they reach the same container instance.
/// </summary>
internal sealed class GroupShapeCommand : ShapeCommand
{
    private readonly ElementNode4 targetNode;

    internal GroupShapeCommand(ElementNode4 d)
    {
        targetNode = d;
    }

    internal override void ApplyGroupChange()
    {
        ElementNode4 d = FindGroupContainer();
        ElementNode4 e = new ElementNode4(StringTable2.Lookup(-2076874210));
        AttributeBuilder x = new AttributeBuilder();
        x.SetValue(StringTable2.Lookup(-2076440638), StringTable2.Lookup(-2076433973));
        x.SetValue(StringTable2.Lookup(-2076936613), StringTable2.Lookup(-2076434265));
        x.SetNumber(StringTable2.Lookup(-2076904322), 100d);
        x.SetNumber(StringTable2.Lookup(-2076904362), 100d);
        PropertyItem2 y = d.GetSource()[StringTable2.Lookup(-2076904322)];
        if (y != null)
        {
            CssNumber @as = (CssNumber)y.GetValue().Unwrap();
            x.SetValue(StringTable2.Lookup(-2076904322), @as.GetNumber(), @as.GetUnit());
        }

        e.GetAttributes().Add(new NamedSourceNode(x.Build()));
        while (d.GetChildren2().GetCount() != 0)
        {
            TreeNode3 by = d.GetChildren2()[0];
            d.GetChildren2().Remove(by);
            e.GetChildren2().Add(by);
        }

        d.GetChildren2().Add(e);
    }

    internal override bool IsSameTarget(ShapeCommand d)
    {
        GroupShapeCommand e = d as GroupShapeCommand;
        return (e != null) && (FindGroupContainer() == e.FindGroupContainer());
    }

    private ElementNode4 FindGroupContainer()
    {
        ElementNode4 d = null;
        ElementNode4 e = targetNode.Data();
        while ((e != null) && (d == null))
        {
            if ((e.GetName2() == StringTable2.Lookup(-2076873777)) || (e.GetName2() == StringTable2.Lookup(-2076873776)))
            {
                d = e;
            }
            else
            {
                e = e.Data();
            }
        }

        return d;
    }
}
