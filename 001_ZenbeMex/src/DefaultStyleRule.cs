/// <summary>
/// Rule that, for any node, adds one named attribute whose value is a separated list holding
/// ValueKind3.Auto.
/// </summary>
internal sealed class DefaultStyleRule : RuleBase {
    public DefaultStyleRule() {
    }

    protected override void ApplyRule(IStyledNode2 node, RuleSink sink) {
        sink.Add(new NamedAttribute(StringTable2.Lookup(-2076939887), new SeparatedList(ValueKind3.Auto)));
    }
}
