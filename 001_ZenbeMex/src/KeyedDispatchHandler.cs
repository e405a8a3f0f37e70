/// <summary>
/// Adds one extra looked-up name to field instruction parsing that writes cell properties; any
/// other name returns false.
/// </summary>
internal sealed class KeyedDispatchHandler : FieldInstructionParser
{
    internal KeyedDispatchHandler(ParagraphReader reader) : base(reader)
    {
    }

    protected override bool TryHandleOther(string name, DocumentWriter3 writer, CellProperties properties)
    {
        if (name == StringTable2.Lookup(-2076270647))
        {
            FieldWriter2.WriteCell(properties, writer);
            return true;
        }
        return false;
    }
}
