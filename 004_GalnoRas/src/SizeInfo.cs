/// <summary>
/// Immutable holder for a width, a height and a compact flag, all set once in the constructor and
/// not validated.
/// </summary>
internal sealed class SizeInfo
{
    internal SizeInfo(int width, int height, bool compact)
    {
        this.width = width;
        this.height = height;
        this.compact = compact;
    }

    internal int GetWidth()
    {
        return this.width;
    }

    internal int GetHeight()
    {
        return this.height;
    }

    internal bool IsCompact()
    {
        return this.compact;
    }

    private readonly int width;
    private readonly int height;
    private readonly bool compact;
}
