/// <summary>
/// A plain mutable holder for the settings of a scan, exposed through get/set pairs. Every value is
/// stored and returned as given, with no validation and no link between fields. The double buffer
/// starts as a 100-element array. SetBuffer and SetTiles keep the caller's array reference, and the
/// getters hand back the stored array, so changes made through either side are visible to the
/// other.
/// </summary>
internal sealed class ScanState3
{
    private int rowCount;
    private int columnCount;
    private int depth;
    private int offset;
    private uint flags;
    private LayoutState3[] tiles;
    private int level;
    private double scale;
    private double[] buffer = new double[100];
    private uint mask;

    public ScanState3()
    {
    }

    public int GetRowCount()
    {
        return rowCount;
    }

    public void SetRowCount(int value)
    {
        rowCount = value;
    }

    public int GetColumnCount()
    {
        return columnCount;
    }

    public void SetColumnCount(int value)
    {
        columnCount = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public LayoutState3[] GetTiles()
    {
        return tiles;
    }

    public void SetTiles(LayoutState3[] value)
    {
        tiles = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public double[] GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(double[] value)
    {
        buffer = value;
    }

    public uint GetMask()
    {
        return mask;
    }

    public void SetMask(uint value)
    {
        mask = value;
    }
}
