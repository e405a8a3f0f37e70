/// <summary>
/// Holds three independent settings: an enabled flag, a Jp2Writer and a Flags2 value. Each is
/// exposed through a plain getter and setter with no validation and no defaults beyond the field
/// defaults.
/// </summary>
internal sealed class ConversionSettings3
{
    private bool enabled;
    private Jp2Writer colorSettings;
    private Flags2 options;

    public bool IsEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public Jp2Writer GetColorSettings()
    {
        return this.colorSettings;
    }

    public void SetColorSettings(Jp2Writer value)
    {
        this.colorSettings = value;
    }

    public Flags2 GetOptions()
    {
        return this.options;
    }

    public void SetOptions(Flags2 value)
    {
        this.options = value;
    }
}
