/// <summary>
/// Holds a box's position and extent as six independent values: left and top are signed, and width,
/// height, right and bottom are unsigned. No setter derives or checks another value, so right is
/// not kept equal to left plus width. Callers must keep them consistent.
/// </summary>
internal sealed class BoxBounds
{
    private int left;
    private int top;
    private uint width;
    private uint height;
    private uint right;
    private uint bottom;

    public BoxBounds()
    {
    }

    public int GetLeft()
    {
        return left;
    }

    public void SetLeft(int value)
    {
        left = value;
    }

    public int GetTop()
    {
        return top;
    }

    public void SetTop(int value)
    {
        top = value;
    }

    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint value)
    {
        width = value;
    }

    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint value)
    {
        height = value;
    }

    public uint GetRight()
    {
        return right;
    }

    public void SetRight(uint value)
    {
        right = value;
    }

    public uint GetBottom()
    {
        return bottom;
    }

    public void SetBottom(uint value)
    {
        bottom = value;
    }
}
