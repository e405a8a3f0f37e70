/// <summary>
/// Holds a resolution that starts at 96 by 96 and sets the inherited m to tN.EmfPlusHeader when
/// constructed.
/// </summary>
internal sealed class DpiSettings : ImageHeader
{
    private Resolution resolution = new Resolution(96, 96);

    public DpiSettings()
    {
        this.m = tN.EmfPlusHeader;
    }

    public Resolution Resolution()
    {
        return this.resolution;
    }

    public void Resolution(Resolution resolution)
    {
        this.resolution = resolution;
    }
}
