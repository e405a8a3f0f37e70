/// <summary>
/// Stores a single colour as three bytes, red, green and blue, each read and written through its
/// own getter and setter.
/// </summary>
internal struct Rgb2
{
    private byte red;

    private byte green;

    private byte blue;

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
}
