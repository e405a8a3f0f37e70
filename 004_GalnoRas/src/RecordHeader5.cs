/// <summary>
/// Stores a header, a length, an offset and a size, each set once through private setters in the
/// constructor. It also derives a total from the offset.
/// </summary>
internal class RecordHeader5
{
    private ChangeSource header;
    private long length;
    private int offset;
    private int size;

    internal RecordHeader5(ChangeSource header, long length, int offset, int size)
    {
        SetHeader(header);
        SetLength(length);
        SetOffset(offset);
        SetSize(size);
    }

    internal ChangeSource GetHeader()
    {
        return header;
    }

    private void SetHeader(ChangeSource value)
    {
        header = value;
    }

    internal long GetLength()
    {
        return length;
    }

    private void SetLength(long value)
    {
        length = value;
    }

    internal int GetOffset()
    {
        return offset;
    }

    private void SetOffset(int value)
    {
        offset = value;
    }

    internal int GetSize()
    {
        return size;
    }

    private void SetSize(int value)
    {
        size = value;
    }

    internal int ComputeTotal()
    {
        // Adds 11 and 4 to the offset and ignores length and size; for example, an offset of 10
        // gives 25.
        return 11 + GetOffset() + 4;
    }
}
