/// <summary>
/// Mutable holder pairing a byte array with a DataSource2 and an integer offset; the offset starts
/// at int.MinValue rather than zero until SetOffset is called.
/// </summary>
internal sealed class PixelData
{
    private byte[] data;

    private DataSource2 source;

    private int offset = int.MinValue;

    public byte[] GetData()
    {
        return this.data;
    }

    public void SetData(byte[] value)
    {
        this.data = value;
    }

    public int GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(int value)
    {
        this.offset = value;
    }

    public DataSource2 GetSource()
    {
        return this.source;
    }

    public void SetSource(DataSource2 value)
    {
        this.source = value;
    }
}
