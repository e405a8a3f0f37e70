/// <summary>
/// Holds one font table's offset, length, flags, raw data bytes and a metrics record, each behind a
/// getter and setter without validation. The byte array is stored and returned as the same
/// reference, so changes made through it are seen by every holder of that array.
/// </summary>
internal sealed class FontTableInfo : FontTableBase
{
    private int offset;
    private ChunkRecord4 metrics;
    private int length;
    private int flags;
    private byte[] data;

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public ChunkRecord4 GetMetrics()
    {
        return metrics;
    }

    public void SetMetrics(ChunkRecord4 value)
    {
        metrics = value;
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }
}
