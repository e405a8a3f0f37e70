/// <summary>
/// Holds two unsigned values, a ratio and a byte array behind plain getter and setter methods; Data
/// only reads the stored array and SetData is the only way to replace it, keeping the same array
/// reference and checking nothing.
/// </summary>
internal sealed class BufferHolder : DataSourceBase<byte[]>
{
    private uint firstValue;
    private uint secondValue;
    private double ratio;
    private byte[] data;

    public uint GetFirstValue()
    {
        return this.firstValue;
    }

    public void SetFirstValue(uint value)
    {
        this.firstValue = value;
    }

    public uint GetSecondValue()
    {
        return this.secondValue;
    }

    public void SetSecondValue(uint value)
    {
        this.secondValue = value;
    }

    public double GetRatio()
    {
        return this.ratio;
    }

    public void SetRatio(double value)
    {
        this.ratio = value;
    }

    public byte[] Data
    {
        get
        {
            return this.data;
        }
    }

    public void SetData(byte[] value)
    {
        this.data = value;
    }
}
