/// <summary>
/// Holds independent codec parameters, such as image size, channel layout, palette, scale and
/// coefficients, behind plain getter and setter pairs. The setters assign without checks, so any
/// value is accepted, null arrays included, and no field depends on another. Coefficients start as
/// a zero-filled array of 100 doubles, and the palette starts null. The array getters return the
/// stored arrays themselves, so writing through them changes this state.
/// </summary>
internal sealed class CodecState2
{
    private int width;
    private int height;
    private int depth;
    private int channelCount;
    private uint flags;
    private BlockList[] palette;
    private int index;
    private double scale;

    private double[] coefficients = new double[100];
    private uint offset;

    public CodecState2()
    {
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetChannelCount()
    {
        return channelCount;
    }

    public void SetChannelCount(int value)
    {
        channelCount = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public BlockList[] GetPalette()
    {
        return palette;
    }

    public void SetPalette(BlockList[] value)
    {
        palette = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public double[] GetCoefficients()
    {
        return coefficients;
    }

    public void SetCoefficients(double[] value)
    {
        coefficients = value;
    }

    public uint GetOffset()
    {
        return offset;
    }

    public void SetOffset(uint value)
    {
        offset = value;
    }
}
