///  <summary>
/// Represents the red, green, blue and alpha bytes of a color.
///  </summary>
internal sealed class RgbaBytes
{
    private byte red;
    private byte green;
    private byte blue;
    private byte alpha;

    ///  <summary>
    /// Initializes a new instance of the <see cref="RgbaBytes" /> class.
    ///  </summary>
    public RgbaBytes()
    {
    }

    public byte Red()
    {
        return this.red;
    }

    public void SetRed(byte value)
    {
        this.red = value;
    }

    public byte Green()
    {
        return this.green;
    }

    public void SetGreen(byte value)
    {
        this.green = value;
    }

    public byte Blue()
    {
        return this.blue;
    }

    public void SetBlue(byte value)
    {
        this.blue = value;
    }

    public byte Alpha()
    {
        return this.alpha;
    }

    public void SetAlpha(byte value)
    {
        this.alpha = value;
    }
}
