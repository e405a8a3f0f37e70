/// <summary>
/// Stores three separate 16-bit red, green and blue values behind getter and setter methods, with
/// no range checks.
/// </summary>
internal sealed class ChannelValues
{
    private short red;
    private short green;
    private short blue;

    public short GetRed()
        => red;

    public void SetRed(short value)
        => red = value;

    public short GetGreen()
        => green;

    public void SetGreen(short value)
        => green = value;

    public short GetBlue()
        => blue;

    public void SetBlue(short value)
        => blue = value;
}
