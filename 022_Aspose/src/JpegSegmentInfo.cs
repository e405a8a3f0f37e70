/// <summary>
/// Holds a width, a height, a scale and a byte list, each with a getter and setter and no checks.
/// Values are stored and returned as given, and the list is kept by reference rather than copied.
/// </summary>
internal sealed class JpegSegmentInfo
{
    private uint width;
    private uint height;
    private double scale;
    private System.Collections.Generic.IList<byte> data;

    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint value)
    {
        width = value;
    }

    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint value)
    {
        height = value;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public System.Collections.Generic.IList<byte> GetData()
    {
        return data;
    }

    public void SetData(System.Collections.Generic.IList<byte> value)
    {
        data = value;
    }
}
