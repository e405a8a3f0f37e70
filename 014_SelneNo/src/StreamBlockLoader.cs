/// <summary>
/// Parses a container from a byte range and, when the container points at an extra block in the
/// reader, reads and decodes that block too. The extra block's commands are dispatched into
/// parameters stored on the container, and a table is written when a minimum value is set. Every
/// call ends by passing the processor's bikm result to container.cjsk().
/// </summary>
internal sealed class StreamBlockLoader
{
    private BinaryStreamReader2 mReader;

    private MetafileRecordProcessor mProcessor;

    private TableWriter mTableWriter;

    public StreamBlockLoader(MetafileRecordProcessor processor, BinaryStreamReader2 reader)
    {
        mReader = reader;
        mProcessor = processor;
        mTableWriter = new TableWriter(reader);
    }

    internal void LoadBlock(ContainerRef container, byte[] buffer, int offset, int count)
    {
        int i;

        BodyWriter writer = new BodyWriter();

        byte[] data;

        ibt parser;

        EncoderParameters2 parameters;

        FrameWriter frameWriter = new FrameWriter(writer, container.cjsh(), false);

        // The pending task is set before Apply, so the frame writer is in place while the bytes
        // are parsed.
        writer.SetPendingTask(frameWriter);

        writer.Apply(new ByteSegmentCursor(buffer, offset, count));

        // Both the offset from chhv and the size from chht must be positive; otherwise no extra
        // block is read.
        if (container.cjsh().chhv() > 0L)
        {

            if (container.cjsh().chht() > 0L)
            {
                mReader.SeekToOffset(container.cjsh().chhv());

                long size = container.cjsh().chht();

                using (System.IO.MemoryStream block = new System.IO.MemoryStream())
                {
                    // Copies the block one byte at a time from the current reader position, chht
                    // bytes in all.
                    for (long n = 0; n < size; n++)
                    {
                        block.WriteByte(mReader.ReadByte());
                    }

                    data = block.ToArray();
                }

                parser = new ibt();

                parameters = new EncoderParameters2();

                CommandDispatcher dispatcher = new CommandDispatcher(parser, parameters);

                parser.SetPendingTask(dispatcher);

                parser.Apply(new ByteSegmentCursor(data));

                container.cjsj(parameters);

                // long.MinValue means no value. Otherwise the reader moves to the block offset
                // plus that value before the table is written.
                if (container.cjsi().GetMinimumValue() != long.MinValue)
                {
                    mReader.SeekToOffset(container.cjsh().chhv() + container.cjsi().GetMinimumValue());
                    mTableWriter.WriteTable(container.cjsl());
                }
            }
        }

        // Runs whether or not an extra block was read, with bpii cast to ushort for the lookup.
        container.cjsk().bbol(mProcessor.bikm((ushort)container.cjsl().bpii()));
    }
}
