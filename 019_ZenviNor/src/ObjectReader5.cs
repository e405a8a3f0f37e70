/// <summary>
/// Turns a stream of data chunks into PlotDocument commands, one chunk at a time. An ARCC chunk
/// yields a command at once. A PART chunk starts a pending command (SetCurrent/Current) that
/// ARCOMPLETE later returns. PAYLOAD and LTPAYLOAD set an owner id and a payload flag, which later
/// BREAK, LTBREAK, ARINTERMED and ACCEPT chunks stamp onto items added to the pending command.
/// NAKED chunks gather bytes into a text buffer that a pair of ACCEPT chunks opens and flushes.
/// TryConvert returns true only when it hands back a command.
/// </summary>
internal sealed class ObjectReader5 : LazyFilterConverter
{
    // Fields
    private bool isPayload;
    /// <summary>
    /// Null means no text run is open; NAKED and the first ACCEPT open one.
    /// </summary>
    private System.Text.StringBuilder textBuffer;
    /// <summary>
    /// -1 means no usable owner; BREAK, LTBREAK and ARINTERMED add nothing while it holds, though
    /// ACCEPT does not check it.
    /// </summary>
    private int currentId = -1;

    // Constructors
    public ObjectReader5(System.Collections.Generic.IEnumerable<DataChunk3> chunks) : base(chunks)
    {
    }

    // Methods
    private System.Text.StringBuilder GetTextBuffer()
    {
        return textBuffer;
    }

    private void SetTextBuffer(System.Text.StringBuilder buffer)
    {
        textBuffer = buffer;
    }

    // Virtual methods
    protected override bool TryConvert(DataChunk3 chunk, out PlotDocument result)
    {
        result = null;
        // Chunks that are not ElementSource2 are skipped without touching any state.
        ElementSource2 source = chunk as ElementSource2;
        if (source == null)
            return false;

        switch (source.GetElement())
        {
        default:
            break;
        case NodeKind6.ARCC:
            // A standalone command; any pending PART command is dropped.
            result = CreateCommand(source);
            SetCurrent(null);
            return true;
        case NodeKind6.SENT:
            // SENT discards the pending command without returning it.
            SetCurrent(null);
            return false;
        case NodeKind6.PART:
            // A new PART replaces any pending command that was never completed.
            SetCurrent(CreateCommand(source));
            return false;
        case NodeKind6.PAYLOAD:
            EntityRecord entityRecord = source as EntityRecord;
            if (entityRecord == null)
            {
                // An owner chunk of the wrong record type clears the id, so items are ignored
                // until the next valid owner; isPayload keeps its old value.
                currentId = -1;
                return false;
            }
            currentId = (int)entityRecord.Owner();
            isPayload = true;
            return false;
        case NodeKind6.LTPAYLOAD:
            ExtendedRecord extendedRecord = source as ExtendedRecord;
            if (extendedRecord == null)
            {
                currentId = -1;
                return false;
            }
            currentId = (int)extendedRecord.GetBlock();
            isPayload = false;
            return false;
        case NodeKind6.ARCOMPLETE:
            // Hands back the command begun by PART and clears it; returns false when no PART
            // preceded it.
            result = Current();
            SetCurrent(null);
            return result != null;
        case NodeKind6.BAD:
            return false;
        case NodeKind6.HARDCLOSE:
            return false;
        case NodeKind6.HARDRESET:
            return false;
        case NodeKind6.BREAK:
            // Each item kind needs a pending command, a known owner and a chunk of the matching
            // record type, otherwise it is silently dropped.
            if (Current() == null)
                return false;
            if (currentId == -1)
                return false;
            PointRecord3 pointRecord = chunk as PointRecord3;
            if (pointRecord == null)
                return false;
            Current().AddObject(new FlaggedIdentifier(currentId, pointRecord.GetValue(), isPayload));
            return false;
        case NodeKind6.LTBREAK:
            if (Current() == null)
                return false;
            if (currentId == -1)
                return false;
            ScaledRecord scaledRecord = chunk as ScaledRecord;
            if (scaledRecord == null)
                return false;
            Current().AddObject(new FlaggedPltItem(currentId, scaledRecord.Scale(), isPayload));
            return false;
        case NodeKind6.ACCEPT:
            if (Current() == null)
                return false;
            // ACCEPT toggles the buffer. For the sequence ACCEPT, NAKED 'H', NAKED 'i', ACCEPT,
            // the text "Hi" is added as one FlaggedIdentifier. With no pending command, ACCEPT
            // returns early and the buffer state is unchanged.
            if (GetTextBuffer() == null)
                SetTextBuffer(new System.Text.StringBuilder());
            else
            {
                Current().AddObject(new FlaggedIdentifier(currentId, GetTextBuffer().ToString(), isPayload));
                SetTextBuffer(null);
            }
            return false;
        case NodeKind6.NAKED:
            // NAKED opens a buffer even without a pending command or an opening ACCEPT.
            if (GetTextBuffer() == null)
                SetTextBuffer(new System.Text.StringBuilder());
            ByteRecord byteRecord = source as ByteRecord;
            if (byteRecord == null)
                return false;
            // Each byte is decoded on its own, so only single-byte (ASCII) UTF-8 characters come
            // through as they were.
            GetTextBuffer().Append(System.Text.Encoding.UTF8.GetString(new byte[] { byteRecord.ReadFirstByte() }));
            return false;
        case NodeKind6.ARINTERMED:
            if (Current() == null)
                return false;
            if (currentId == -1)
                return false;
            TextFieldKind textField = chunk as TextFieldKind;
            if (textField == null)
                return false;
            Current().AddObject(new FlaggedIdentifier(currentId, textField.ReadText(), isPayload));
            return false;
        case NodeKind6.ARUNINIT:
            return false;
        }
        return false;
    }

    /// <summary>
    /// Maps a PayloadRecord's message type to a new command object, one class per type. It returns
    /// null for a source that is not a PayloadRecord, for Undefined, and for any type not listed.
    /// </summary>
    private PlotDocument CreateCommand(ElementSource2 source)
    {
        PayloadRecord record = source as PayloadRecord;
        if (record == null)
            return null;

        switch (record.GetAttributes())
        {
        default:
            break;
        case MessageType.Undefined:
            return null;
        case MessageType.Comment:
            return new CommentItemParser();
        case MessageType.Enter:
            return new PlotFileLoader();
        case MessageType.Job:
            return new PlotJobHandler();
        case MessageType.Eoj:
            return new PltItemBuilder();
        case MessageType.Default:
            return new NullPlotHandler();
        case MessageType.Initialize:
            return new PltPlotReader();
        case MessageType.Reset:
            return new PltObjectReader2();
        case MessageType.Inqure:
            return new PltPlotObjectReader3();
        case MessageType.Dinquire:
            return new PltNullCommand();
        case MessageType.Echo:
            return new PltObjectParser();
        case MessageType.Info:
            return new PltPlotObjectParser2();
        case MessageType.Ustatus:
            return new PltPlotItemParser();
        case MessageType.Ustatsoff:
            return new PltObjectReader();
        case MessageType.ReadyMessage:
            return new ReadyPltReader();
        case MessageType.OperatorMessage:
            return new PlotOperationHandler();
        case MessageType.StatusMessage:
            return new PltCommandHandler2();
        case MessageType.Fsappend:
            return new PlotFileModeHandler();
        case MessageType.Fsdelete:
            return new PltDeleteOperation();
        case MessageType.Fsdirlist:
            return new DirListRecordHandler();
        case MessageType.Fsdownload:
            return new PltObjectResolver2();
        case MessageType.Fsinit:
            return new PltFsinitCommand();
        case MessageType.FileMakeDirectory:
            return new PlotDirectiveParser();
        case MessageType.Fsquery:
            return new PltPlotParser2();
        case MessageType.Fsupload:
            return new FsUploadOperation();
        case MessageType.Set:
            return new SetRecordHandler();
        case MessageType.UserEndLine:
            return new NoOpPltCommand();
        }
        return null;
    }
}
