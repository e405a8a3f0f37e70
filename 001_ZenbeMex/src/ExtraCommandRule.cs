/// <summary>
/// Ignores the node and sends the sink one fixed named attribute that holds a SeparatedList of
/// ValueKind3.cjja.
/// </summary>
internal sealed class ExtraCommandRule : RuleBase
{
    public ExtraCommandRule()
        : base()
    {
    }

    protected override void Apply(IStyledNode2 node, RuleSink sink)
    {
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076939887), new SeparatedList(ValueKind3.cjja)));
    }
}
