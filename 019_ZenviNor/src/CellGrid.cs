/// <summary>
/// Stores a shared BitStreamReader4 plus grid state set through plain getters and setters, and
/// builds a jagged table of HuffmanDecoder4 instances from them. AllocateCells reads the current
/// height, so SetHeight must come first. For example, a height of 3 with Count 4 gives 3 rows of 4
/// decoders, all built on the reader passed to the constructor, and each call replaces any earlier
/// table. ApplyToTarget only forwards coordinates to the stored ScanContext, so SetTarget must come
/// first.
/// </summary>
internal sealed class CellGrid
{
    private readonly BitStreamReader4 bitReader;
    
    private int[] indices;
    private int level;
    private ScanContext target;
    private HuffmanDecoder4[][] cells;
    private int width;
    private int height;
    private PlaneKind style;
    private int depth;
    
    public CellGrid(BitStreamReader4 graphics)
    {
        bitReader = graphics;
    }

    public int[] GetIndices()
    {
        return indices;
    }
    public void SetIndices(int[] value)
    {
        indices = value;
    }
    public int GetLevel()
    {
        return level;
    }
    public void SetLevel(int value)
    {
        level = value;
    }
    public ScanContext GetTarget()
    {
        return target;
    }
    public void SetTarget(ScanContext value)
    {
        target = value;
    }
    public HuffmanDecoder4[][] GetCells()
    {
        return cells;
    }
    public void SetCells(HuffmanDecoder4[][] value)
    {
        cells = value;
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
    public PlaneKind GetStyle()
    {
        return style;
    }
    public void SetStyle(PlaneKind value)
    {
        style = value;
    }
    public int GetDepth()
    {
        return depth;
    }
    public void SetDepth(int value)
    {
        depth = value;
    }

    public void ApplyToTarget(int x, int y)
    {
        GetTarget().Configure(x, y, default(ColorMode));
    }
    public void AllocateCells(int Count)
    {
        SetCells(new HuffmanDecoder4[GetHeight()][]);
        // A zero height leaves an empty outer array; a negative height or Count makes the array
        // allocation throw OverflowException.
        for (int i = 0; i < GetHeight(); i++)
        {
            GetCells()[i] = new HuffmanDecoder4[Count];
            for (int j = 0; j < Count; j++)
            {
                GetCells()[i][j] = new HuffmanDecoder4(bitReader);
            }
        }
    }
}
