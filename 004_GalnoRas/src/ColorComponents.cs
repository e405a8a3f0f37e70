/// <summary>
/// Mutable holder of three integer color channels; the constructor routes through the setters, and
/// no setter clamps or checks range, so values outside 0 to 255 are stored as given.
/// </summary>
internal sealed class ColorComponents
{
    private int red;

    private int green;

    private int blue;

    public ColorComponents(int red, int green, int blue)
    {
        this.SetRed(red);
        this.SetGreen(green);
        this.SetBlue(blue);
    }

    public int GetRed()
    {
        return this.red;
    }

    public void SetRed(int red)
    {
        this.red = red;
    }

    public int GetGreen()
    {
        return this.green;
    }

    public void SetGreen(int green)
    {
        this.green = green;
    }

    public int GetBlue()
    {
        return this.blue;
    }

    public void SetBlue(int blue)
    {
        this.blue = blue;
    }
}
