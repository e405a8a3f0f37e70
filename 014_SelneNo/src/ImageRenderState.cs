/// <summary>
/// Contains common image render properties.
/// </summary>
[ByteValue(2)]
[DataTag(0)]
internal class ImageRenderState : BaseDescriptor
{
    /// <summary>
    /// Holds optional render settings; a null nullable value means the setting has not been given.
    /// </summary>
    private BaseDescriptor _sourceImage = null;
    private BaseDescriptor _filteredSourceImage = null;
    private JsonConverterBase _fillMode;
    private bool? _useAlpha;
    private ResampleMode? _resampleMode;
    private CompressionMode5? _compression;

    internal BaseDescriptor GetSourceImage()
    {
        return _sourceImage;
    }
    internal void SetSourceImage(BaseDescriptor value)
    {
        _sourceImage = value;
        // The filtered copy follows the source image: it is that image when its type is sealed,
        // and null otherwise, including for a null source.
        if (_sourceImage != null)
        {
            _filteredSourceImage = ReflectionHelpers2.IsSealedType(_sourceImage.adll()) ? _sourceImage : null;
        }
        else
        {
            _filteredSourceImage = null;
        }
    }
    internal BaseDescriptor GetFilteredSourceImage()
    {
        return _filteredSourceImage;
    }

    /// <summary>
    /// Gets the fill mode.
    /// </summary>
    /// <value>The fill mode.</value>
    public JsonConverterBase GetFillMode()
    {
        return _fillMode;
    }

    /// <summary>
    /// Sets the fill mode.
    /// </summary>
    /// <value>The fill mode.</value>
    public void SetFillMode(JsonConverterBase value)
    {
        _fillMode = value;
    }
    /// <summary>
    /// Gets the 'use alpha' flag.
    /// </summary>
    /// <value>The 'use alpha' flag.</value>
    public bool? GetUseAlpha()
    {
        return _useAlpha;
    }
    /// <summary>
    /// Sets the 'use alpha' flag.
    /// </summary>
    /// <value>The 'use alpha' flag.</value>
    public void SetUseAlpha(bool? value)
    {
        _useAlpha = value;
    }
    /// <summary>
    /// Gets the resample mode.
    /// </summary>
    /// <value>The resample mode.</value>
    public ResampleMode? GetResampleMode()
    {
        return _resampleMode;
    }
    /// <summary>
    /// Sets the resample mode.
    /// </summary>
    /// <value>The resample mode.</value>
    public void SetResampleMode(ResampleMode? value)
    {
        _resampleMode = value;
    }

    /// <summary>
    /// Gets the compression.
    /// </summary>
    /// <value>The compression.</value>
    public CompressionMode5? GetCompression()
    {
        return _compression;
    }

    /// <summary>
    /// Sets the compression.
    /// </summary>
    /// <value>The compression.</value>
    public void SetCompression(CompressionMode5? value)
    {
        _compression = value;
    }
}
