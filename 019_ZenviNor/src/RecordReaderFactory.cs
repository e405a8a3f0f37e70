/// <summary>
/// Handles one token per Finish call from a CharStringReader2 cursor, which CreateCursor builds
/// with the mode given to the constructor. Numbers and fixed values go onto Operands, operator
/// names are written to the owner, and other token kinds are left unread.
/// </summary>
internal sealed class RecordReaderFactory : CadHandlerBase
{
    private int readerMode;

    public RecordReaderFactory(int mode)
    {
        readerMode = mode;
    }

    public RecordReaderFactory(ItemHolder3 holder, int mode) : base(holder)
    {
        readerMode = mode;
    }

    protected override void Finish(SequenceCursor cursor)
    {
        CharStringReader2 obj = (CharStringReader2)cursor;
        switch (obj.PeekTokenKind())
        {
            default:
                return;
            case ValueKind2.Operator:
                {
                    string text = obj.ReadOperatorName();
                    if (text == null)
                    {
                        // A null operator name is reported through WarnOnce, and nothing is
                        // written.
                        WarnOnce(text);
                        break;
                    }

                    GetOwner().Write(text);
                    // For these two operators with pending operands, one byte per entry of
                    // GetTextures() is read after the operator; e.g. a length of 3 advances and
                    // pushes three bytes. A closing resource string is written even when the
                    // length is zero.
                    if (text == ResourceStrings2.GetString(-923718379) || text == ResourceStrings2.GetString(-923717914))
                    {
                        if (Operands.GetCount() > 0)
                        {
                            long num = (long)GetTextures().GetLength();
                            if (num != 0L)
                            {
                                for (int i = 0; i < num; i++)
                                {
                                    obj.Advance();
                                    Operands.Push(obj.PeekByte());
                                }
                            }

                            GetOwner().Write(ResourceStrings2.GetString(-923718116));
                        }
                    }

                    break;
                }
            case ValueKind2.Number:
                Operands.Push(obj.ReadNumber());
                break;
            case ValueKind2.Fixed:
                Operands.Push(obj.ReadFixed());
                break;
        }
    }

    protected override SequenceCursor CreateCursor(SegmentedBuffer buffer)
    {
        return new CharStringReader2(buffer, readerMode);
    }
}
