/// <summary>
/// Holds five int values: a position, a size and a depth.
/// </summary>
internal struct NativeIndexSet
{
    public int X;
    public int Y;
    public int Width;
    public int Height;
    public int Depth;
}
