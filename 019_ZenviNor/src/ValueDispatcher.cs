/// <summary>
/// Reads one compact value per Finish call. Text goes to the owner, and integers and reals go to
/// Output.
/// </summary>
internal sealed class ValueDispatcher : CadHandlerBase
{
    protected override void Finish(SequenceCursor cursor)
    {
        // Depends on the cursor coming from CreateCursor below.
        CompactValueReader reader = (CompactValueReader)cursor;
        switch (reader.PeekValueKind())
        {
            case ValueKind2.Text:
                string text = reader.ReadText();
                // A null text is only warned about and is not added to the owner.
                if (text == null)
                {
                    WarnOnce(text);
                    return;
                }
                GetOwner().AddText(text);
                return;
            case ValueKind2.Integer:
                Output.Write(reader.ReadInteger());
                return;
            case ValueKind2.Real:
                Output.Write(reader.ReadReal());
                return;
            // Other kinds read nothing, so this call does not advance the cursor.
            default:
                return;
        }
    }

    protected override SequenceCursor CreateCursor(SegmentedBuffer buffer)
    {
        return new CompactValueReader(buffer);
    }
}
