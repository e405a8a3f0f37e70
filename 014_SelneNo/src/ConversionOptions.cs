/// <summary>
/// Holds three serialized conversion settings, two flags and an ITextDecoder, exposed through plain
/// get and set method pairs that apply no validation.
/// </summary>
internal sealed class ConversionOptions
{
    [Serialized]
    private bool useCompression;

    [Serialized]
    private bool preserveMetadata;

    [Serialized]
    private ITextDecoder settings;

    /// <summary>
    /// Leaves both flags false and settings null until the setters or the other constructor supply
    /// values.
    /// </summary>
    public ConversionOptions()
    {
        /* Empty stub */
    }

    public ConversionOptions(bool useCompression, bool preserveMetadata, ITextDecoder settings)
    {
        this.useCompression = useCompression;
        this.preserveMetadata = preserveMetadata;
        this.settings = settings;
    }

    public bool GetUseCompression()
    {
        return useCompression;
    }

    public void SetUseCompression(bool value)
    {
        useCompression = value;
    }

    public bool GetPreserveMetadata()
    {
        return preserveMetadata;
    }

    public void SetPreserveMetadata(bool value)
    {
        preserveMetadata = value;
    }

    public ITextDecoder GetSettings()
    {
        return settings;
    }

    public void SetSettings(ITextDecoder value)
    {
        settings = value;
    }
}
