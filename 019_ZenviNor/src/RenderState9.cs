/// <summary>
/// Plain holder of graphics state: a rectangle, four integer edges, several integer settings, a
/// brush and a palette. Each is exposed through a getter and setter that only read or write its own
/// field. Nothing links the edges to the rectangle or validates any value, so keeping them
/// consistent is up to callers.
/// </summary>
internal sealed class RenderState9 : GraphicsStateBase
{
    private ZenviNor.Rectangle bounds;
    private int left;
    private int top;
    private int right;
    private int bottom;
    private int depth;
    private int flags;
    private Brush2 brush;
    private int stride;
    private int offset;
    private StreamBundle palette;

    public ZenviNor.Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(ZenviNor.Rectangle value)
    {
        bounds = value;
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

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }

    public Brush2 GetBrush()
    {
        return brush;
    }

    public void SetBrush(Brush2 value)
    {
        brush = value;
    }

    public int GetStride()
    {
        return stride;
    }

    public void SetStride(int value)
    {
        stride = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public StreamBundle GetPalette()
    {
        return palette;
    }

    public void SetPalette(StreamBundle value)
    {
        palette = value;
    }
}
