/// <summary>
/// Adds one fixed named attribute, valued with a default-kind SeparatedList, for every node.
/// </summary>
internal sealed class DefaultStyleProcessor : RuleBase
{
    protected override void ApplyStyle(IStyledNode2 node, RuleSink sink)
    {
        sink.AddProperty(new NamedAttribute(StringTable2.Lookup(-2076939887), new SeparatedList(ValueKind3.Default)));
    }
}
