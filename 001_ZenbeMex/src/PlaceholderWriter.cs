/// <summary>
/// Writes a single "DATABASE" named attribute of kind cjfc to the sink.
/// </summary>
internal sealed class PlaceholderWriter : RuleBase
{
    public PlaceholderWriter()
    {

    }

    protected override void WriteRecord(IStyledNode2 node, RuleSink sink)
    {
        sink.afsm(new NamedAttribute("DATABASE", ValueKind3.cjfc));
    }

}
