/// <summary>
/// Sends three list attributes to the sink in order: a Block value, a marker style, and a 40-pixel
/// length. The marker style depends on how many ancestors have any of four names. The walk up the
/// parent chain stops at the second match, so no match gives Disc, one gives Circle, and two or
/// more give Square.
/// </summary>
internal sealed class NestedListRule : RuleBase
{
    public NestedListRule()
    {
    }

    protected override void ValidateNode(IStyledNode2 node, RuleSink sink)
    {
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Block));
        int num = 0;
        for (INode2 ancestor = ((INode2)node).Parent2(); ancestor != null; ancestor = ancestor.Parent2())
        {
            if (ancestor.GetName() == StringTable2.Lookup(-2076441968) || ancestor.GetName() == StringTable2.Lookup(-2076441959) || ancestor.GetName() == StringTable2.Lookup(-2076849706) || ancestor.GetName() == StringTable2.Lookup(-2076440749))
            {
                num++;
                if (num >= 2)
                {
                    break;
                }
            }
        }

        ValueKind3 value;
        switch (num)
        {
            case 0:
                value = ValueKind3.Disc;
                break;
            case 1:
                value = ValueKind3.Circle;
                break;
            default:
                value = ValueKind3.Square;
                break;
        }

        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076429561), value));
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076430252), new CssNumber(40.0, LengthUnit.Pixel)));
    }
}
