/// <summary>
/// A point in a grid.
/// </summary>
internal struct GridPoint
{
    /// <summary>
    /// The column.
    /// </summary>
    private int column;

    /// <summary>
    /// The row.
    /// </summary>
    private int row;

    /// <summary>
    /// Initializes a new instance of the <see cref="GridPoint"/> struct.
    /// </summary>
    /// <param name="column">The column<see cref="int"/>.</param>
    /// <param name="row">The row<see cref="int"/>.</param>
    public GridPoint(int column, int row)
    {
        // Column comes before row, which is x before y; swapping the arguments transposes the
        // point.
        this.column = column;
        this.row = row;
    }

    /// <summary>
    /// Gets the column.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    public int Column() => this.column;

    /// <summary>
    /// Gets the row.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    public int Row() => this.row;
}
