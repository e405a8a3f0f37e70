using ZenviNor.FileFormats.Dicom;
using ZenviNor.FileFormats.Dicom.Element;
using ZenviNor.ImageOptions;

/// <summary>
/// Holds DICOM export settings. The defaults are caching on and 24-bit RGB colour; compression
/// keeps its type default until it is set.
/// </summary>
internal sealed class DicomExport : ImageBase
{
    /// <summary>
    /// The _compression
    /// </summary>
    private Compression compression;
    /// <summary>
    /// The _color type
    /// </summary>
    private ColorType colorType;
    /// <summary>
    /// Initializes a new instance of the <see cref="DicomExport" /> class.
    /// </summary>
    public DicomExport()
    {
        // Caching is switched on before the colour type is set, and both are set at construction
        // so a new instance is usable without further setup.
        this.SetIsCached(true);
        this.SetColorType(ColorType.Rgb24Bit);
    }

    /// <summary>
    /// Gets the compression.
    /// </summary>
    /// <value>
    /// The compression.
    /// </value>
    internal Compression GetCompression()
    {
        return this.compression;
    }

    /// <summary>
    /// Sets the compression.
    /// </summary>
    /// <value>
    /// The compression.
    /// </value>
    internal void SetCompression(Compression value)
    {
        this.compression = value;
    }

    /// <summary>
    /// Gets or sets the type of the color.
    /// </summary>
    /// <value>
    /// The type of the color.
    /// </value>
    public ColorType GetColorType()
    {
        return this.colorType;
    }

    /// <summary>
    /// Gets or sets the type of the color.
    /// </summary>
    /// <value>
    /// The type of the color.
    /// </value>
    public void SetColorType(ColorType value)
    {
        this.colorType = value;
    }

}
