/// <summary>
/// Holds a colour sample as four unsigned channel values plus an int index, each with its own
/// getter and setter. The constructor sets only red and green, so blue, alpha and index stay 0
/// until their setters are called.
/// </summary>
internal sealed class ColorSample
{
    private uint red;

    private uint green;

    private uint blue;

    private uint alpha;

    private int index;

    public ColorSample(uint redValue, uint greenValue)
    {
        SetRed(redValue);
        SetGreen(greenValue);
    }

    public uint GetRed()
    {
        return this.red;
    }

    public void SetRed(uint value)
    {
        this.red = value;
    }

    public uint GetGreen()
    {
        return this.green;
    }

    public void SetGreen(uint value)
    {
        this.green = value;
    }

    public uint GetBlue()
    {
        return this.blue;
    }

    public void SetBlue(uint value)
    {
        this.blue = value;
    }

    public uint GetAlpha()
    {
        return this.alpha;
    }

    public void SetAlpha(uint value)
    {
        this.alpha = value;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }
}
