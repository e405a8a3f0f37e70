/// <summary>
/// Mutable integer record of row and column ranges plus level, band, width, height, depth and
/// length.
/// </summary>
sealed class PrecinctRecord
{
    public int RowStart;

    public int RowEnd;

    public int ColumnStart;

    public int ColumnEnd;

    public int Level;

    public int Band;

    public int Width;

    public int Height;

    public int Depth;

    public int Length;
}
