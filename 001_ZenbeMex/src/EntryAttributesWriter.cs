/*
 * Rule that always adds two named attributes, with Left and Center values. In the conditional step
 * it adds a third attribute, with Right, unless the constructor flag asks to skip it.
 */
using ZenbeMex.Lists;
using ZenbeMex.Tables;

internal sealed class EntryAttributesWriter : RuleBase
{
    internal EntryAttributesWriter(bool d) { skipConditional = d; }
    readonly bool skipConditional;
    protected override void WriteCommon(IStyledNode2 node, RuleSink sink) { sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.Left)); sink.Add(new NamedAttribute(StringTable2.Lookup(-2076940181), ValueKind3.Center)); }
    protected override void WriteConditional(IStyledNode2 node, RuleSink sink) { if (!skipConditional) sink.Add(new NamedAttribute(StringTable2.Lookup(-2076936242), ValueKind3.Right)); }
}
