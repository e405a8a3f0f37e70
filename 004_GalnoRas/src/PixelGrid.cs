/*
 * Holds points in one flat list laid out row by row, so derived grids append points in sequence
 * and then address them by row and column, with the column count fixed at construction.
 */
using System.Drawing;

/// <summary>
/// Stores points in rows of a fixed column count.
/// </summary>
internal abstract class PixelGrid
{
    #region Fields

    private PointFList storage;

    private readonly int columnCount;

    #endregion

    protected PixelGrid(int columnCount)
    {
        this.columnCount = columnCount;
        this.storage = new PointFList();
    }

    protected PixelGrid(int rowCount, int columnCount)
    {
        this.columnCount = columnCount;
        this.storage = new PointFList(rowCount * this.columnCount);
    }

    public void Clear()
    {
        this.storage.Clear();
    }

    protected void Append(PointF point)
    {
        // A list created without a size gets room for four full rows on the first append.
        if (this.storage.GetCapacity() == 0)
        {
            this.storage.SetCapacity(4 * this.columnCount);
        }

        this.storage.Add(point);
    }

    protected void SetAt(int row, int column, PointF point)
    {
        // Row-major index: with 3 columns, row 2 column 1 maps to 2 * 3 + 1 = 7.
        this.storage[row * this.columnCount + column] = point;
    }

    protected PointF GetAt(int row, int column)
    {
        return this.storage[row * this.columnCount + column];
    }

    protected static void SetStorage(PixelGrid grid, PointFList storage)
    {
        grid.storage = storage;
    }

    protected static PointFList GetStorage(PixelGrid grid)
    {
        return grid.storage;
    }

    protected static int GetColumnCount(PixelGrid grid)
    {
        return grid.columnCount;
    }

    public int GetRowCount()
    {
        // Integer division drops a partly filled last row, so 7 points in 3 columns give 2 rows.
        return this.storage.GetCount() / this.columnCount;
    }
}
