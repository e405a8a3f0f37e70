/// <summary>
/// Writes the image data body together with its color and path resources.
/// </summary>
internal sealed class ImageDataWriter4
{
    private EntryStreamReader reader;
    private DocumentLoader4 loader;
    private TableWriter3 tableWriter;

    public ImageDataWriter4(DocumentLoader4 loader, EntryStreamReader reader)
    {
        this.reader = reader;
        this.loader = loader;
        tableWriter = new TableWriter3(reader);
    }

    internal void WriteBody(ImageResources resources, byte[] data, int offset, int count)
    {
        RecordStreamWriter recordWriter = new RecordStreamWriter();
        // The dispatcher is built around the writer and then set as the writer's owner, so the two
        // refer to each other before the root buffer over data[offset..offset+count) is attached.
        RecordDispatcher dispatcher = new RecordDispatcher(recordWriter, resources.Colors, false);
        recordWriter.SetOwner(dispatcher);
        recordWriter.SetRoot(new SegmentedBuffer(data, offset, count));
        // The color block is read only when both its offset and its length are positive.
        if (resources.Colors.Offset > 0L && resources.Colors.Length > 0L)
        {
            reader.SeekTo(resources.Colors.Offset);
            byte[] colorData = new byte[(int)resources.Colors.Length];
            for (int i = 0; i < colorData.Length; i++)
            {
                colorData[i] = reader.ReadByteOrThrow();
            }

            ValueDispatcher valueDispatcher = new ValueDispatcher();
            CommandRouter router = new CommandRouter(valueDispatcher, resources.Paths);
            valueDispatcher.SetOwner(router);
            valueDispatcher.SetRoot(new SegmentedBuffer(colorData));
            // long.MinValue marks absent path data; otherwise the path offset is taken relative to
            // the start of the color block.
            if (resources.Paths.DataOffset != long.MinValue)
            {
                reader.SeekTo(resources.Colors.Offset + resources.Paths.DataOffset);
                tableWriter.WriteTables(resources.Patterns);
            }
        }

        // This runs whether or not a color block was read, and the pattern count is cast to ushort
        // before the limit is computed.
        resources.Brushes.SetLimit(loader.ComputeLimit((ushort)resources.Patterns.GetCount()));
    }
}
