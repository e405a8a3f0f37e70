/// <summary>
/// A style that sets itself to hidden on construction and holds a single Resolution, which starts
/// at 96 by 96 and can be read or replaced.
/// </summary>
internal sealed class ResolutionSettings : StyleBase
{
    private Resolution resolution = new Resolution(96d, 96d);

    public ResolutionSettings()
    {
        this.Visibility = VisibilityState.Hidden;
    }

    public Resolution GetResolution()
    {
        return resolution;
    }

    public void SetResolution(Resolution value)
    {
        resolution = value;
    }
}
