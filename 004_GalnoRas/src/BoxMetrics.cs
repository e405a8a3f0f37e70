/// <summary>
/// Holds the width, height, depth and offset of a box.
/// </summary>
internal abstract class BoxMetrics : ChangeStateBase
{
    /// <summary>
    /// The four fields start at 0 and change only through the setters below. The class does no
    /// range checks and makes no calls into ChangeStateBase.
    /// </summary>
    private int width;
    private int height;
    private int depth;
    private int offset;

    internal int GetWidth()
    {
        return width;
    }

    /// <summary>
    /// Stores the value as given, including zero or negative numbers. The height, depth and offset
    /// setters work the same way.
    /// </summary>
    internal void SetWidth(int value)
    {
        width = value;
    }

    internal int GetHeight()
    {
        return height;
    }

    internal void SetHeight(int value)
    {
        height = value;
    }

    internal int GetDepth()
    {
        return depth;
    }

    internal void SetDepth(int value)
    {
        depth = value;
    }

    internal int GetOffset()
    {
        return offset;
    }

    internal void SetOffset(int value)
    {
        offset = value;
    }
}
