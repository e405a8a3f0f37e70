/// <summary>
/// Handles each command as a ValueMessage and branches on its RecordTag. For a Name tag, a null
/// string goes to this.d, and a non-null string goes to AfiFd on the object that d() returns.
/// Height passes the lsp value to t.d after converting it to double, Width passes lsq unchanged,
/// and other tags are ignored. CreateMessage wraps each Envelope in a new ValueMessage.
/// </summary>
internal sealed class ValueReader : ParserBase
{
    public ValueReader()
        : base()
    {
    }

    public ValueReader(HandlerContext manager)
        : base(manager)
    {
    }

    protected override void Process(Message command)
    {
        ValueMessage fontCommand = (ValueMessage)command;
        RecordTag paramType = fontCommand.d();

        switch (paramType)
        {
            case RecordTag.Name:
                string fontName = fontCommand.lsr();
                if (fontName == null)
                {
                    this.d(fontName);
                }
                else
                {
                    this.d().AfiFd(fontName);
                }
                break;
            case RecordTag.Height:
                this.t.d((double)fontCommand.lsp());
                break;
            case RecordTag.Width:
                this.t.d(fontCommand.lsq());
                break;
        }
    }

    protected override Message CreateMessage(Envelope p)
    {
        return new ValueMessage(p);
    }
}
