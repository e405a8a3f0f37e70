using Aspose.PSD.FileFormats.Tiff.Enums; 

/// <summary>
/// Holds a shared on/off flag.
/// </summary>
internal sealed class SharedFlag
{
    /// <summary>
    /// Constructors enable the flag, but the shared instance is switched off in the static
    /// constructor, so it starts disabled.
    /// </summary>
    internal static readonly SharedFlag Instance;

    private bool enabled;

    public SharedFlag()
    {
        SetEnabled(true);
    }

    static SharedFlag()
    {
        SharedFlag config = new SharedFlag();
        config.SetEnabled(false);
        Instance = config;
    }

    /// <summary>
    /// Gets a value indicating whether the flag is enabled.
    /// </summary>
    public bool IsEnabled()
    {
        return enabled;
    }

    /// <summary>
    /// Sets a value indicating whether the flag is enabled.
    /// </summary>
    public void SetEnabled(bool value)
    {
        enabled = value;
    }
}
