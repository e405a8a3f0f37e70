/// <summary>
/// A RuleBase rule that never skips and writes up to three named attributes to a RuleSink. One has
/// a fixed value, one is added only when the node has a certain attribute, and one is converted
/// from another node attribute through cjkk and is dropped when that conversion yields null.
/// </summary>
internal sealed class ElementAttributeWriter : RuleBase
{
    public ElementAttributeWriter()
    {
    }

    protected override bool ShouldSkip()
    {
        return false;
    }

    protected override void WriteAttributes(IStyledNode2 node, RuleSink sink)
    {
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfm));
        if (((INode2)node).GetAttribute(StringTable2.Lookup(-2076936620)) != null)
        {
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076324768), ValueKind3.cjgf));
        }
        ValueKind3 value = ValueKind3.cjkk(((INode2)node).GetAttribute(StringTable2.Lookup(-2076904362)));
        if (value != null)
        {
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076904362), value));
        }
    }
}
