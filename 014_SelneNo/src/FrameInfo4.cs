/// <summary>
/// Mutable holder for a frame's bounds (left, top, right, bottom), its flags, count and delay, and
/// a Layer array. Each value has a plain getter and setter with no validation.
/// </summary>
internal sealed class FrameInfo4
{
    private int left;
    private int top;
    private int right;
    private int bottom;
    private uint frameFlags;
    private uint frameCount;
    private uint frameDelay;
    /// <summary>
    /// Starts as three null entries. GetLayers returns this array itself and SetLayers replaces the
    /// reference, so callers share the array and can change it.
    /// </summary>
    private Layer[] layers = new Layer[3];

    public FrameInfo4()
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

    public uint GetFrameFlags()
    {
        return frameFlags;
    }

    public void SetFrameFlags(uint value)
    {
        frameFlags = value;
    }

    public uint GetFrameCount()
    {
        return frameCount;
    }

    public void SetFrameCount(uint value)
    {
        frameCount = value;
    }

    public uint GetFrameDelay()
    {
        return frameDelay;
    }

    public void SetFrameDelay(uint value)
    {
        frameDelay = value;
    }

    public Layer[] GetLayers()
    {
        return layers;
    }

    public void SetLayers(Layer[] value)
    {
        layers = value;
    }
}
