/*
 * Turns a character token stream into item and path data. CreateIterator wraps each buffer in a
 * CharStringReader, and ProcessStep reads one token kind per call, sending strings to the current
 * item and integers and reals to pathSet.
 */
#pragma warning disable HAA0502 // Explicit new reference type allocation

internal sealed class ActionOperation : ProcessorBase
{
    public ActionOperation()
    {
    }

    public ActionOperation(ItemArrayHolder items) : base(items)
    {
    }

    protected override void ProcessStep(ByteReaderBase reader)
    {
        // The cast depends on the reader coming from CreateIterator below; a reader of any other
        // type throws InvalidCastException.
        var charReader = (CharStringReader)(object)reader;
        var kind = charReader.ReadTokenKind();
        switch (kind) {
            default:
                return;
            case ReadMode.String:
                string text = charReader.ReadString();
                // A null string goes to ReportOnce and never reaches the current item.
                if (text == null) {
                    ReportOnce(text);
                    return;
                }
                GetCurrentItem().rcw(text);
                return;
            case ReadMode.Integer:
                pathSet.aeul(charReader.ReadInteger());
                return;
            case ReadMode.Real:
                pathSet.aeul(charReader.ReadReal());
                return;
        }
    }

    protected override ByteReaderBase CreateIterator(ByteBuffer buffer)
    {
        return new CharStringReader(buffer);
    }
}
