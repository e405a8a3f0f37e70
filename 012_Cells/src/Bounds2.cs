/// <summary>
/// Holds a rectangle's four integer edges as public mutable fields, which the constructor sets in
/// left, top, right, bottom order.
/// </summary>
internal sealed class Bounds2
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;

    public Bounds2(int left, int top, int right, int bottom)
    {
        this.Left = left;
        this.Top = top;
        this.Right = right;
        this.Bottom = bottom;
    }
}
