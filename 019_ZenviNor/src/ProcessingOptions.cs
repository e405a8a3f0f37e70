/// <summary>
/// Processing options holding a level and render settings.
/// </summary>
[StringValue]
internal sealed class ProcessingOptions : SettingsBase2
{
    private RenderOptions3 settings;

    /// <summary>
    /// The level is set to 0 first. The settings must be stored before GetSettings is called,
    /// because their properties are saved under the second key.
    /// </summary>
    public ProcessingOptions(bool replaceFileExtension)
    {
        SetLevel(0);
        SetSettings(new RenderOptions3(replaceFileExtension));
        SetValue(ResourceStrings2.GetString(-923393958), GetSettings().GetProperties());
    }

    /// <summary>
    /// The level is kept only as a stored value, never in a field.
    /// </summary>
    public void SetLevel(int level)
    {
        SetValue(ResourceStrings2.GetString(-923777963), level);
    }

    public RenderOptions3 GetSettings()
    {
        return settings;
    }

    private void SetSettings(RenderOptions3 value)
    {
        settings = value;
    }
}
