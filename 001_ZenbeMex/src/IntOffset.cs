/// <summary>
/// Immutable integer pair. Add sums both components into a new instance, while Offset adds the
/// integer to X only, so offsetting (3,4) by 2 gives (5,4).
/// </summary>
internal sealed class IntOffset
{
    internal IntOffset(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    internal static IntOffset Add(IntOffset first, IntOffset second)
    {
        return new IntOffset(first.X() + second.X(), first.Y() + second.Y());
    }

    internal static IntOffset Offset(IntOffset first, int second)
    {
        return new IntOffset(first.X() + second, first.Y());
    }

    public int Y()
    {
        return y;
    }

    public int X()
    {
        return x;
    }

    readonly int x;
    readonly int y;
}
