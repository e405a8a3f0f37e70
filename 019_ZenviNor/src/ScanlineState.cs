/// <summary>
/// Mutable record of row, column, depth and plane count, three unsigned values (flags, mask, limit)
/// and a channel array, all behind plain getters and setters. The constructor fills the array with
/// three fresh ImageMetrics objects; GetChannels returns that array itself, so callers can change
/// its elements in place, and SetChannels replaces it without checking its length or whether it is
/// null.
/// </summary>
internal sealed class ScanlineState
{
    private int row;
    private int column;
    private int depth;
    private int planeCount;
    private uint flags;
    private uint mask;
    private uint limit;
    private ImageMetrics[] channels = new ImageMetrics[3];

    public ScanlineState()
    {
        for (int i = 0; i < 3; i++)
        {
            this.channels[i] = new ImageMetrics();
        }
    }

    public int GetRow()
    {
        return this.row;
    }

    public void SetRow(int value)
    {
        this.row = value;
    }

    public int GetColumn()
    {
        return this.column;
    }

    public void SetColumn(int value)
    {
        this.column = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public int GetPlaneCount()
    {
        return this.planeCount;
    }

    public void SetPlaneCount(int value)
    {
        this.planeCount = value;
    }

    public uint GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(uint value)
    {
        this.flags = value;
    }

    public uint GetMask()
    {
        return this.mask;
    }

    public void SetMask(uint value)
    {
        this.mask = value;
    }

    public uint GetLimit()
    {
        return this.limit;
    }

    public void SetLimit(uint value)
    {
        this.limit = value;
    }

    public ImageMetrics[] GetChannels()
    {
        return this.channels;
    }

    public void SetChannels(ImageMetrics[] value)
    {
        this.channels = value;
    }
}
