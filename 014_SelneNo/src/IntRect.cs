/// <summary>
/// Stores an integer rectangle as X, Y, width and height.
/// </summary>
internal struct IntRect
{
    public int X;
    public int Y;
    public int Width;
    public int Height;
}
