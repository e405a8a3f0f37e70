/// <summary>
/// Decodes one dictionary entry from the reader and, when an encoded output stream is pending,
/// copies the raw bytes that entry took up into it. CreateResult supplies the CffDictReader that
/// ApplyResult casts its reader to. ApplyResult records the position before and after reading, so
/// the exact consumed span can be copied. Names go to the pending task, and integers and reals go
/// to acaq.csok.
/// </summary>
internal sealed class BodyWriter : PipelineProcessorBase
{
    protected override void ApplyResult(SequenceReader2 reader)
    {
        IEncodedStream encodedStream = null;
        CffDictReader dictReader = (CffDictReader)reader;
        var pendingStream = GetPendingTask() as IEncodedStream;
        if (pendingStream != null)
        {
            encodedStream = pendingStream;
        }
        // The start position is taken before any operand is read, so the span start..end covers
        // exactly what the switch consumes.
        int start = dictReader.GetPosition();
        if (encodedStream != null)
        {
            encodedStream.__nebadbd9d2b67df962a33aa61(false);
        }
        // Kinds other than the three handled cases read nothing, which leaves start equal to end,
        // so no bytes are copied.
        switch (dictReader.PeekOperandKind())
        {
            case MessageType.bhsu:
                {
                    string name = dictReader.ReadOperatorName();
                    if (name == null)
                    {
                        ReportOnce(name);
                    }
                    else
                    {
                        GetPendingTask().__n9e29a55b1ca4031be7da214e(name);
                    }

                    break;
                }
            case MessageType.bhsw:
                acaq.csok(dictReader.ReadInteger());
                break;
            case MessageType.bhsx:
                acaq.csok(dictReader.ReadReal());
                break;
        }

        int end = dictReader.GetPosition();
        // No bytes are copied when there is no pending stream, or when __n6dbdea79688d900dd5121602
        // returns true.
        if (encodedStream == null || encodedStream.__n6dbdea79688d900dd5121602())
        {
            return;
        }

        for (int i = start; i < end; i++)
        {
            encodedStream.GetStream().WriteByte(dictReader.GetSource()[i]);
        }
    }

    protected override SequenceReader2 CreateResult(ByteSegmentCursor cursor)
    {
        return new CffDictReader(cursor);
    }
}
