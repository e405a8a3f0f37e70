/// <summary>
/// Holds two ushort values fixed at construction and returns the first as the range start and the
/// second as the range end.
/// </summary>
internal sealed class CodeRange
{
    private ushort width;
    private ushort height;

    internal CodeRange(ushort width, ushort height)
    {
        this.width = width;
        this.height = height;
    }

    public ushort GetRangeStart()
    {
        return width;
    }

    public ushort GetRangeEnd()
    {
        return height;
    }
}
