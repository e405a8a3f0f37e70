/// <summary>
/// Reads one message per ApplyResult call from the reader that CreateResult builds with the stored
/// mode, and feeds the pending task and the operand stack. Operator names are appended to the
/// pending task, integers and reals are pushed as operands, and other message kinds are ignored.
/// For two particular operator names, when operands are already present, it pushes one raw byte per
/// counted object and then appends a closing text.
/// </summary>
internal sealed class CommandHandler : PipelineProcessorBase
{
    private int mode;

    public CommandHandler(int mode)
    {
        this.mode = mode;
    }

    public CommandHandler(ItemBag items, int mode) : base(items)
    {
        this.mode = mode;
    }

    protected override void ApplyResult(SequenceReader2 sequence)
    {
        // The cast relies on CreateResult having produced the sequence; any other SequenceReader2
        // type throws InvalidCastException here.
        ByteCursorReader reader = (ByteCursorReader)sequence;
        switch (reader.ReadKind())
        {
            default:
                return;
            case MessageType.Operator:
                string name = reader.ReadOperatorName();
                if (name == null)
                {
                    ReportOnce(name);
                    return;
                }
                GetPendingTask().Append(name);
                if ((name == StringDecoder.DecodeString(312647140) || name == StringDecoder.DecodeString(312647159))
                    && Operands.GetCount() > 0)
                {
                    long count = (long)GetObjects().GetCount();
                    for (int i = 0; i < count; i++)
                    {
                        reader.MoveNext();
                        Operands.Push(reader.PeekByte());
                    }
                    GetPendingTask().Append(StringDecoder.DecodeString(312646789));
                    return;
                }
                break;
            case MessageType.Integer:
                Operands.Push(reader.ReadInt());
                return;
            case MessageType.Real:
                Operands.Push(reader.ReadReal());
                break;
        }
    }

    protected override SequenceReader2 CreateResult(ByteSegmentCursor cursor)
    {
        return new ByteCursorReader(cursor, this.mode);
    }
}
