/// <summary>
/// Writes one named attribute, of kind ValueKind3.cjfc, to the sink whatever node it gets.
/// </summary>
internal sealed class DefaultNoteWriter : RuleBase
{
    public DefaultNoteWriter()
    {
    }

    protected override void WriteNotes(IStyledNode2 node, RuleSink sink)
    {
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638),
            ValueKind3.cjfc));
    }
}
