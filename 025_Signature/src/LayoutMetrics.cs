/*
 * Mutable holder for a placement. The X and Y offsets are signed and may be negative, while width,
 * height and horizontal and vertical padding are unsigned and cannot be. Every property reads and
 * writes its backing field directly, with no validation.
 */
#region LayoutMetrics
internal sealed class LayoutMetrics
{
    private int _offsetX;
    private int _offsetY;
    private uint _width;
    private uint _height;
    private uint _paddingX;
    private uint _paddingY;

    public int OffsetX
    {
        get { return _offsetX; }
        set { _offsetX = value; }
    }

    public int OffsetY
    {
        get { return _offsetY; }
        set { _offsetY = value; }
    }

    public uint Width
    {
        get { return _width; }
        set { _width = value; }
    }

    public uint Height
    {
        get { return _height; }
        set { _height = value; }
    }

    public uint PaddingX
    {
        get { return _paddingX; }
        set { _paddingX = value; }
    }

    public uint PaddingY
    {
        get { return _paddingY; }
        set { _paddingY = value; }
    }
}
#endregion
