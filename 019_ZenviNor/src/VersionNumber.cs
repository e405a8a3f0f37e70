/// <summary>
/// Holds a major and minor number plus a PaletteAttribute. ToNumber returns major times 100 plus
/// minor, so 2 and 5 give 205, and a minor above 99 gives the same number as the next major.
/// </summary>
internal sealed class VersionNumber
{
    private int major;
    private int minor;
    private PaletteAttribute metadata;

    public int Major()
    {
        return this.major;
    }

    public void SetMajor(int value)
    {
        this.major = value;
    }

    public int Minor()
    {
        return this.minor;
    }

    public void SetMinor(int value)
    {
        this.minor = value;
    }

    internal PaletteAttribute Metadata()
    {
        return this.metadata;
    }

    internal void SetMetadata(PaletteAttribute value)
    {
        this.metadata = value;
    }

    public int ToNumber()
    {
        return this.Major() * 100 + this.Minor();
    }
}
