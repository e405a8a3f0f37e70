/// <summary>
/// Adds two fixed rule entries to every output and a third only when constructed with
/// useXmlEntityName false.
/// </summary>
internal sealed class RuleSet : AttributeWriterBase
{
    private readonly bool useXmlEntityName;

    internal RuleSet(bool useXmlEntityName)
    {
        this.useXmlEntityName = useXmlEntityName;
    }

    protected override void AddDefaultRules(IEditableNameTree commentInfo, AttributeBuilder output)
    {
        output.crqa(new RuleEntry(StringTable.cgza(1247612037), Value2.TextSymbol034));
        output.crqa(new RuleEntry(StringTable.cgza(1247103116), Value2.TextSymbol014));
    }

    protected override void AddOptionalRule(IEditableNameTree commentInfo, AttributeBuilder output)
    {
        // With useXmlEntityName true the output gets only the two default entries.
        if (!useXmlEntityName)
        {
            output.crqa(new RuleEntry(StringTable.cgza(1247103544), Value2.TextSymbol106));
        }
    }
}
