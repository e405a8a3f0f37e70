/// <summary>
/// Integer point paired with the connection kind that leads to it.
/// </summary>
internal struct PointRef
{
    public readonly int X;
    public readonly int Y;
    public readonly ConnectionKind Pen;

    /// <summary>
    /// Initializes a new instance of the <see cref="PointRef"/> structure.
    /// </summary>
    /// <param name="x">The X coordinate.</param>
    /// <param name="y">The Y coordinate.</param>
    /// <param name="pen">The connection kind.</param>
    public PointRef(int x, int y, ConnectionKind pen)
    {
        this.X = x;
        this.Y = y;
        this.Pen = pen;
    }
}
