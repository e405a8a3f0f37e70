/// <summary>
/// Keeps the state for a tiled decode. The bit reader is given at construction; indices, width,
/// canvas, tile decoders, grid size, cache kind and flags are all set through setters. BuildTiles
/// and ResetCell depend on SetRows and SetCanvas having been called first.
/// </summary>
internal sealed class TileGrid
{
    private readonly BitStreamReader3 reader;
    private int[] indices;
    private int width;
    private DecodingState canvas;
    private HuffmanDecoder2[][] tiles;
    private int columns;
    private int rows;
    private TableKind cache;
    private int flags;

    public TileGrid(BitStreamReader3 source)
    {
        reader = source;
    }

    public int[] GetIndices()
    {
        return indices;
    }

    public void SetIndices(int[] value)
    {
        indices = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public DecodingState GetCanvas()
    {
        return canvas;
    }

    public void SetCanvas(DecodingState value)
    {
        canvas = value;
    }

    public HuffmanDecoder2[][] GetTiles()
    {
        return tiles;
    }

    public void SetTiles(HuffmanDecoder2[][] value)
    {
        tiles = value;
    }

    public int GetColumns()
    {
        return columns;
    }

    public void SetColumns(int value)
    {
        columns = value;
    }

    public int GetRows()
    {
        return rows;
    }

    public void SetRows(int value)
    {
        rows = value;
    }

    public TableKind GetCache()
    {
        return cache;
    }

    public void SetCache(TableKind value)
    {
        cache = value;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }

    public void ResetCell(int x, int y)
    {
        // The canvas starts null, so this throws NullReferenceException if SetCanvas has not been
        // called.
        GetCanvas().Begin(x, y, FrameFlag.None);
    }

    public void BuildTiles(int count)
    {
        // The row count is read from the field, so SetRows must come first. With 0 rows the outer
        // array is empty, while 2 rows and a count of 3 create six decoders.
        SetTiles(new HuffmanDecoder2[GetRows()][]);

        for (int row = 0; row < GetRows(); row++)
        {
            GetTiles()[row] = new HuffmanDecoder2[count];
            for (int column = 0; column < count; column++)
            {
                // Every decoder receives the same reader instance, so they all read through that
                // one object.
                GetTiles()[row][column] = new HuffmanDecoder2(reader);
            }
        }
    }
}
