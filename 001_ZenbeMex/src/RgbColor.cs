/// <summary>
/// A mutable holder for red, green and blue integers, with a getter and a setter for each channel;
/// no range is checked on construction or on set.
/// </summary>
internal sealed class RgbColor
{
    private int red;
    private int green;
    private int blue;

    public RgbColor(int red, int green, int blue)
    {
        this.red = red;
        this.green = green;
        this.blue = blue;
    }

    public int GetRed() => red;

    public void SetRed(int value)
    {
        red = value;
    }

    public int GetGreen() => green;

    public void SetGreen(int value)
    {
        green = value;
    }

    public int GetBlue() => blue;

    public void SetBlue(int value)
    {
        blue = value;
    }
}
