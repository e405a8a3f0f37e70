/// <summary>
/// Stores a Bgra32Bitmap given at construction through SetSettings, with accessors to read or
/// replace it later.
/// </summary>
internal abstract class SettingsBase : FrameRenderer
{
    private Bgra32Bitmap settings;
    protected SettingsBase(Bgra32Bitmap settings)
    {
        SetSettings(settings);
    }

    public Bgra32Bitmap GetSettings()
    {
        return settings;
    }

    public void SetSettings(Bgra32Bitmap settings)
    {
        this.settings = settings;
    }
}
