/// <summary>
/// Holds mutable image state behind paired get and set methods: scale, size, offsets, a brush,
/// flags, a left/top/right/bottom rectangle, a mode, index and object-entry arrays, depth, stride,
/// index, length and a ParserState. Each setter stores its value without checks, and each getter
/// returns what was last stored. Arrays and objects are kept by reference, so the caller and this
/// object share them. Unset fields keep the C# defaults of zero or null. No method touches another
/// field, so calls may come in any order.
/// </summary>
internal sealed class ImageState2
{
    private double scale;
    private int width;
    private int height;
    private int offsetX;
    private int offsetY;
    private BrushState2 brush;
    private int flags;
    private int left;
    private int top;
    private int right;
    private int bottom;
    private int mode;
    private int[] indices;
    private int capacity;
    private WmfObjectTable.WmfObjectEntry[] entries;
    private int depth;
    private int stride;
    private int index;
    private int length;
    private ParserState palette;

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public int GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(int value)
    {
        offsetX = value;
    }

    public int GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(int value)
    {
        offsetY = value;
    }

    public BrushState2 GetBrush()
    {
        return brush;
    }

    public void SetBrush(BrushState2 value)
    {
        brush = value;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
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

    public int GetRight()
    {
        return right;
    }

    public void SetRight(int value)
    {
        right = value;
    }

    public int GetBottom()
    {
        return bottom;
    }

    public void SetBottom(int value)
    {
        bottom = value;
    }

    public int GetMode()
    {
        return mode;
    }

    public void SetMode(int value)
    {
        mode = value;
    }

    public int[] GetIndices()
    {
        return indices;
    }

    public void SetIndices(int[] value)
    {
        indices = value;
    }

    public int GetCapacity()
    {
        return capacity;
    }

    public void SetCapacity(int value)
    {
        capacity = value;
    }

    public WmfObjectTable.WmfObjectEntry[] GetEntries()
    {
        return entries;
    }

    public void SetEntries(WmfObjectTable.WmfObjectEntry[] value)
    {
        entries = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetStride()
    {
        return stride;
    }

    public void SetStride(int value)
    {
        stride = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }

    public ParserState GetPalette()
    {
        return palette;
    }

    public void SetPalette(ParserState value)
    {
        palette = value;
    }
}
