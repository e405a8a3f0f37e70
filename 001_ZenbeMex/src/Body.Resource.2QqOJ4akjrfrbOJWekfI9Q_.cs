/// <summary>
/// Wraps a ByteWriter3 that the settings create for a given index. Write forwards to it, Read
/// returns its first Offset() bytes in a new array, Clone wraps a writer the settings derive from
/// the current one, and Flush closes it.
/// </summary>
internal sealed class StorageSegment : IByteBuffer
{
    internal StorageSegment(CipherSettings settings, int index)
        : this(settings, index, settings.CreateWriter(index))
    {
    }

    public void Write(byte[] buffer, int offset, int count)
    {
        writer.Write(buffer, offset, count);
    }

    public byte[] Read()
    {
        byte[] data = new byte[writer.Offset()];
        writer.ReadBlock(data, 0);
        return data;
    }

    public IByteBuffer Clone()
    {
        // The clone keeps the same settings and index; only the writer differs.
        ByteWriter3 copy = settings.CreateWriter(index, writer);
        return new StorageSegment(settings, index, copy);
    }

    public void Flush()
    {
        writer.Close();
    }

    private StorageSegment(CipherSettings settings, int index, ByteWriter3 writer)
    {
        this.settings = settings;
        this.index = index;
        this.writer = writer;
    }

    private readonly CipherSettings settings;
    private readonly int index;
    private readonly ByteWriter3 writer;
}
