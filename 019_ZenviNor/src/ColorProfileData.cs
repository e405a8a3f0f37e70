/// <summary>
/// Holds eight numeric settings and two arrays behind get/set method pairs that do no checking, so
/// nothing keeps the fields consistent with each other.
/// </summary>
sealed class ColorProfileData
{
    private int columns;

    private int rows;

    private int depth;

    private int channels;

    private uint flags;

    private int format;

    private double scale;

    private uint signature;

    /// <summary>
    /// Both arrays are stored and returned by reference, so a change made through a returned array
    /// is seen by every holder of that array.
    /// </summary>
    private HeaderInfo[] segments;
    private double[] values;
    public int GetColumns() => columns;
    public void SetColumns(int value)
    {
        columns = value;
    }
    public int GetRows() => rows;
    public void SetRows(int value)
    {
        rows = value;
    }
    public int GetDepth() => depth;
    public void SetDepth(int value)
    {
        depth = value;
    }
    public int GetChannels() => channels;
    public void SetChannels(int value)
    {
        channels = value;
    }
    public uint GetFlags() => flags;
    public void SetFlags(uint value)
    {
        flags = value;
    }
    public int GetFormat() => format;
    public void SetFormat(int value)
    {
        format = value;
    }
    public double GetScale() => scale;
    public void SetScale(double value)
    {
        scale = value;
    }
    public double[] GetValues() => values;
    public void SetValues(double[] value)
    {
        values = value;
    }
    public uint GetSignature() => signature;
    public void SetSignature(uint value)
    {
        signature = value;
    }
    public HeaderInfo[] GetSegments() => segments;
    public void SetSegments(HeaderInfo[] value)
    {
        segments = value;
    }
}
