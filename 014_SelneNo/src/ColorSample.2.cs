/// <summary>
/// Binary-serialized color sample holding a float opacity and four byte channels: red, green, blue
/// and alpha. Every getter and setter stores or returns the value as given, with no range check or
/// conversion.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ColorSample
{
    /// <summary>
    /// Opacity is kept separately from the byte alpha channel, and nothing here ties the two
    /// together.
    /// </summary>
    [Serialized]
    private float opacity;

    [Serialized]
    private byte red;

    [Serialized]
    private byte green;

    [Serialized]
    private byte blue;

    [Serialized]
    private byte alpha;

    [DefaultConstructor]
    public ColorSample()
    {
    }

    public float GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(float value)
    {
        opacity = value;
    }

    public byte GetRed()
    {
        return red;
    }

    public void SetRed(byte value)
    {
        red = value;
    }

    public byte GetGreen()
    {
        return green;
    }

    public void SetGreen(byte value)
    {
        green = value;
    }

    public byte GetBlue()
    {
        return blue;
    }

    public void SetBlue(byte value)
    {
        blue = value;
    }

    public byte GetAlpha()
    {
        return alpha;
    }

    public void SetAlpha(byte value)
    {
        alpha = value;
    }
}
