/// <summary>
/// Prepares a render context from a buffer segment and, when the settings point at one, an extra
/// block read from the shared reader into a new document. It then sets the metadata's character
/// limit through the font loader. The table writer uses the same reader, so it depends on the seeks
/// done here.
/// </summary>
internal sealed class PageBlockReader
{
    private OffsetStreamReader reader;
    private FontFileLoader3 fontLoader;
    private DataTableWriter tableWriter;

    public PageBlockReader(FontFileLoader3 fontLoader, OffsetStreamReader reader)
    {
        this.reader = reader;
        this.fontLoader = fontLoader;
        tableWriter = new DataTableWriter(reader);
    }

    internal void ReadBlock(RenderContext2 context, byte[] buffer, int offset, int count)
    {
        int index;
        CommandRecordHandler handler = new CommandRecordHandler();
        byte[] block;
        BufferStream stream;
        EncoderSettings2 settings;
        OperatorDispatcher2 dispatcher = new OperatorDispatcher2(handler, context.GetSettings(), false);
        // The handler and dispatcher refer to each other: the dispatcher is built around the
        // handler, then set as the handler's progress sink.
        handler.SetProgressSink(dispatcher);
        handler.SetLayoutInfo(new ByteSegmentBuffer(buffer, offset, count));
        // The block is read only when cvsp and cvsn are both positive. cvsp serves as the position
        // and cvsn as the byte count, truncated to int.
        if (context.GetSettings().cvsp() > 0L && context.GetSettings().cvsn() > 0L)
        {
            reader.SeekTo(context.GetSettings().cvsp());
            int length = (int)context.GetSettings().cvsn();
            block = new byte[length];
            for (index = 0; index < block.Length; index++)
            {
                block[index] = reader.ReadByteOrThrow();
            }

            stream = new BufferStream();
            settings = new EncoderSettings2();
            CommandDispatcher commandDispatcher = new CommandDispatcher(stream, settings);
            stream.SetProgressSink(commandDispatcher);
            stream.SetLayoutInfo(new ByteSegmentBuffer(block));
            context.SetDocument(settings);
            if (context.GetDocument().GetMinimumValue() != long.MinValue)
            {
                // GetMinimumValue is an offset from cvsp. A value of long.MinValue means there is
                // none, and bfba is skipped.
                reader.SeekTo(context.GetSettings().cvsp() + context.GetDocument().GetMinimumValue());
                tableWriter.bfba(context.GetLayerMap());
            }
        }

        // cwrq is cast to ushort, so only its low 16 bits reach ResolveCharacterLimit.
        context.GetMetadata().cvtx(fontLoader.ResolveCharacterLimit((ushort)context.GetLayerMap().cwrq()));
    }
}
