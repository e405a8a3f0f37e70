/// <summary>
/// Holds a width, a height and a pixel data array for a raw pixel source, defaulting to 156 by 39
/// with no pixel data. The setters store values as given and do not check them against each other.
/// </summary>
internal sealed class HeaderSettings : RawPixelSource
{
    private byte[] pixelData;
    private int width = 156;
    private int height = 39;

    public HeaderSettings()
    {
    }

    public override int GetWidth()
    {
        return this.width;
    }

    public override void SetWidth(int value)
    {
        this.width = value;
    }

    public override int GetHeight()
    {
        return this.height;
    }

    public override void SetHeight(int value)
    {
        this.height = value;
    }

    public override byte[] GetPixelData()
    {
        return this.pixelData;
    }

    public override void SetPixelData(byte[] value)
    {
        this.pixelData = value;
    }
}
