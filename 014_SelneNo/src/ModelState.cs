/// <summary>
/// Holds mutable tables and bounds as public fields and as private fields with get and set methods.
/// Each initializer allocates two three-row count tables and one index array of length size + 64,
/// and resets every entry of the given probability array to 64. The checked addition throws
/// OverflowException when size is near int.MaxValue. IsInWindow returns 1 only when position lies
/// in [lowBound, highBound) and value lies in [minValue, maxValue), and 0 otherwise. For example,
/// with bounds 0 and 10 and values 5 and 8, IsInWindow(7, 3) returns 1, while IsInWindow(8, 3) and
/// IsInWindow(7, 10) return 0.
/// </summary>
internal sealed class ModelState
{
    public uint[,] FirstCounts;
    public uint[,] SecondCounts;
    public int[] FirstIndices;
    public Grid3D<bool> ReadyFlags;
    public int[] Offsets;
    public uint[,] LeftCounts;
    public uint[,] RightCounts;
    public int[] RightIndices;
    public ObjectRecord2[,] Cells;
    public bool IsEnabled;
    public uint Start;
    public uint Limit;

    private int[,,] cube;
    private int[,] grid;
    private GridTable segment;
    private int minValue;
    private int maxValue;
    private int lowBound;
    private int highBound;
    private uint cursor;

    public int[,,] GetCube()
    {
        return this.cube;
    }

    public void SetCube(int[,,] value)
    {
        this.cube = value;
    }

    public int[,] GetGrid()
    {
        return this.grid;
    }

    public void SetGrid(int[,] value)
    {
        this.grid = value;
    }

    public GridTable GetSegment()
    {
        return this.segment;
    }

    public void SetSegment(GridTable value)
    {
        this.segment = value;
    }

    public int GetMinValue()
    {
        return this.minValue;
    }

    public void SetMinValue(int value)
    {
        this.minValue = value;
    }

    public int GetMaxValue()
    {
        return this.maxValue;
    }

    public void SetMaxValue(int value)
    {
        this.maxValue = value;
    }

    public int GetLowBound()
    {
        return this.lowBound;
    }

    public void SetLowBound(int value)
    {
        this.lowBound = value;
    }

    public int GetHighBound()
    {
        return this.highBound;
    }

    public void SetHighBound(int value)
    {
        this.highBound = value;
    }

    public uint GetCursor()
    {
        return this.cursor;
    }

    public void SetCursor(uint value)
    {
        this.cursor = value;
    }

    public void InitializeRightTables(int size, byte[] probabilities)
    {
        this.RightCounts = new uint[3, checked(size + 64)];
        this.LeftCounts = new uint[3, checked(size + 64)];
        this.RightIndices = new int[checked(size + 64)];
        for (int i = 0; i < probabilities.Length; i++)
        {
            probabilities[i] = 64;
        }
    }

    public void InitializeLeftTables(int size, byte[] probabilities)
    {
        this.SecondCounts = new uint[3, checked(size + 64)];
        this.FirstCounts = new uint[3, checked(size + 64)];
        this.FirstIndices = new int[checked(size + 64)];
        for (int i = 0; i < probabilities.Length; i++)
        {
            probabilities[i] = 64;
        }
    }

    public int IsInWindow(int value, int position)
    {
        if (position < this.GetLowBound() || position >= this.GetHighBound())
        {
            return 0;
        }

        if (value >= this.GetMinValue() && value < this.GetMaxValue())
        {
            return 1;
        }

        return 0;
    }
}
