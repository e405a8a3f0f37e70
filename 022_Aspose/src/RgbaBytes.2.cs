/// <summary>
/// Mutable holder for four separate byte channels (red, green, blue and alpha), each zero by
/// default, with a plain get/set property per channel and no validation.
/// </summary>
internal sealed class RgbaBytes
{
    private byte red;
    private byte green;
    private byte blue;
    private byte alpha;

    public RgbaBytes()
    {
    }

    public byte Red
    {
        get { return red; }
        set => red = value;
    }

    public byte Green
    {
        get { return green; }
        set => green = value;
    }

    public byte Blue
    {
        get { return blue; }
        set => blue = value;
    }

    public byte Alpha
    {
        get { return alpha; }
        set => alpha = value;
    }
}
