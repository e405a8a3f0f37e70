/// <summary>
/// Stores a 3D array with a margin around a logical region, so callers can index slightly outside 0
/// to size-1. The constructor sizes each padded axis as size*scale+6 (x only when padX is set) and
/// sets each offset either to 3 or, when centered, to the middle. The indexer adds those offsets
/// before reaching the backing array.
/// </summary>
internal sealed class PaddedGrid3D<T>
{
    private readonly int offsetX;
    private readonly int offsetY;
    private readonly int offsetZ;
    private readonly int paddedX;
    private readonly int paddedY;
    private readonly int paddedZ;
    private T[,,] cells;
    private readonly int sizeX;
    private readonly int sizeY;
    private readonly int sizeZ;

    public PaddedGrid3D(int sizeX, int sizeY, int sizeZ, int scale = 3, bool centered = false, bool padX = true)
    {
        this.sizeX = sizeX;
        this.sizeY = sizeY;
        this.sizeZ = sizeZ;
        // For example, sizeX 4 with scale 3 gives 18 cells. The uncentered offset 3 allows x from
        // -3 to 14, and the centered offset 9 allows -9 to 8. With padX false, the x axis is
        // exactly sizeX with offset 0.
        this.paddedX = padX ? (sizeX * scale) + 6 : sizeX;
        this.paddedY = (sizeY * scale) + 6;
        this.paddedZ = (sizeZ * scale) + 6;
        if (centered)
        {
            this.offsetX = padX ? this.paddedX / 2 : 0;
            this.offsetY = this.paddedY / 2;
            this.offsetZ = this.paddedZ / 2;
        }
        else
        {
            this.offsetX = padX ? 3 : 0;
            this.offsetY = this.offsetZ = 3;
        }

        this.cells = new T[this.paddedX, this.paddedY, this.paddedZ];
    }

    /// <summary>
    /// Takes all arrays, offsets and sizes as given, with no consistency checks.
    /// </summary>
    internal PaddedGrid3D(T[,,] cells, int offsetX, int offsetY, int offsetZ, int paddedX, int paddedY, int paddedZ, int sizeX, int sizeY, int sizeZ)
    {
        this.cells = cells;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
        this.offsetZ = offsetZ;
        this.paddedX = paddedX;
        this.paddedY = paddedY;
        this.paddedZ = paddedZ;
        this.sizeX = sizeX;
        this.sizeY = sizeY;
        this.sizeZ = sizeZ;
    }

    public int GetSizeX()
    {
        return this.sizeX;
    }

    public int GetSizeY()
    {
        return this.sizeY;
    }

    public int GetSizeZ()
    {
        return this.sizeZ;
    }

    public T[,,] GetCells()
    {
        return this.cells;
    }

    /// <summary>
    /// Only the total element count is checked, so a 2x3x4 array can replace a 4x3x2 one while the
    /// offsets and padded sizes stay unchanged.
    /// </summary>
    public void SetCells(T[,,] value)
    {
        if (this.cells.Length != value.Length)
        {
            throw new System.NotSupportedException();
        }

        this.cells = value;
    }

    public int GetPaddedX()
    {
        return this.paddedX;
    }

    public int GetPaddedY()
    {
        return this.paddedY;
    }

    public int GetPaddedZ()
    {
        return this.paddedZ;
    }

    /// <summary>
    /// Indexes outside the padded range throw IndexOutOfRangeException from the array.
    /// </summary>
    public T this[int x, int y, int z]
    {
        get
        {
            return this.cells[x + this.offsetX, y + this.offsetY, z + this.offsetZ];
        }

        set
        {
            this.cells[x + this.offsetX, y + this.offsetY, z + this.offsetZ] = value;
        }
    }
}
