/// <summary>
/// Holds mutable codec settings and working values, such as sizes, counts, a table, segment entries
/// and a reader, for other code to set and read. No setter checks its value, and no relation
/// between fields (for example start ≤ end ≤ capacity, or width against stride) is enforced here.
/// Every field starts at its default (0, null or the enum's zero value) until a caller sets it.
/// </summary>
internal sealed class CodecState2
{
    private double scale;
    private int width;
    private int height;
    private int stride;
    private int padding;
    private ProgressionOrder header;
    private int rows;
    private int columns;
    private int channels;
    private int quality;
    private int threshold;
    private int mode;
    /// <summary>
    /// The array is stored and returned by reference, so changes a caller makes to it after
    /// SetTable or GetTable are seen through this object too.
    /// </summary>
    private int[] table;
    private int count;
    /// <summary>
    /// The array reference is shared with callers in the same way as table, so writing into it
    /// changes what later readers see.
    /// </summary>
    private Geometry3.Segment[] entries;
    private int capacity;
    private int start;
    private int end;
    private int index;
    /// <summary>
    /// Null until SetReader is called; no getter creates one on demand.
    /// </summary>
    private ParsedGeometry reader;
    public double GetScale()
    {
        return scale;
    }
    public void SetScale(double value)
    {
        scale = value;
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
    public int GetStride()
    {
        return stride;
    }
    public void SetStride(int value)
    {
        stride = value;
    }
    public int GetPadding()
    {
        return padding;
    }
    public void SetPadding(int value)
    {
        padding = value;
    }
    public ProgressionOrder GetHeader()
    {
        return header;
    }
    public void SetHeader(ProgressionOrder value)
    {
        header = value;
    }
    public int GetRows()
    {
        return rows;
    }
    public void SetRows(int value)
    {
        rows = value;
    }
    public int GetColumns()
    {
        return columns;
    }
    public void SetColumns(int value)
    {
        columns = value;
    }
    public int GetChannels()
    {
        return channels;
    }
    public void SetChannels(int value)
    {
        channels = value;
    }
    public int GetQuality()
    {
        return quality;
    }
    public void SetQuality(int value)
    {
        quality = value;
    }
    public int GetThreshold()
    {
        return threshold;
    }
    public void SetThreshold(int value)
    {
        threshold = value;
    }
    public int GetMode()
    {
        return mode;
    }
    public void SetMode(int value)
    {
        mode = value;
    }
    public int[] GetTable()
    {
        return table;
    }
    public void SetTable(int[] value)
    {
        table = value;
    }
    public int GetCount()
    {
        return count;
    }
    public void SetCount(int value)
    {
        count = value;
    }
    public Geometry3.Segment[] GetEntries()
    {
        return entries;
    }
    public void SetEntries(Geometry3.Segment[] value)
    {
        entries = value;
    }
    public int GetCapacity()
    {
        return capacity;
    }
    public void SetCapacity(int value)
    {
        capacity = value;
    }
    public int GetStart()
    {
        return start;
    }
    public void SetStart(int value)
    {
        start = value;
    }
    public int GetEnd()
    {
        return end;
    }
    public void SetEnd(int value)
    {
        end = value;
    }
    public int GetIndex()
    {
        return index;
    }
    public void SetIndex(int value)
    {
        index = value;
    }
    public ParsedGeometry GetReader()
    {
        return reader;
    }
    public void SetReader(ParsedGeometry value)
    {
        reader = value;
    }
}
