/// <summary>
/// Holds a count, a byte buffer, a long offset and a total, each written by its own setter and read
/// back unchanged; the buffer is kept by reference, not copied.
/// </summary>
internal sealed class Descriptor2 : DescriptorBase
{
    private int count;
    private byte[] data;
    private long offset;
    private int total;

    public Descriptor2()
    {
    }

    public int Count { get { return count; } }

    public void SetCount(int value) { count = value; }

    public byte[] Data { get { return data; } }

    public void SetData(byte[] value) { data = value; }

    public long Offset { get { return offset; } }

    public void SetOffset(long value) { offset = value; }

    public int GetTotal() { return total; }

    public void SetTotal(int value) { total = value; }
}
