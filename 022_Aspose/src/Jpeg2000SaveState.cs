using Aspose.PSD;
using Aspose.PSD.FileFormats.Jpeg2000;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Xmp;

/// <summary>
/// JPEG 2000 image export settings.
/// </summary>
internal sealed class Jpeg2000SaveState
{
    private bool resolutionSettingsSet;

    private string[] _comments;

    private Jpeg2000Codec _codec;

    private XmpPacketWrapper _xmpData;

    private bool irreversible = false;

    private int[] _compressionRatios;

    private double resolutionVertical = 72.0;

    private double resolutionHorizontal = 72.0;

    private int bitDepth = 24;

    /// <summary>
    /// Initializes a new instance of the <see cref="Jpeg2000SaveState"/> class.
    /// </summary>
    /// <param name="options">The JPEG2000 options.</param>
    public Jpeg2000SaveState(Jpeg2000Options options)
    {
        // Resolution is copied only when the options carry settings, otherwise the 72 defaults
        // remain.
        this.SetHasResolution(options.ResolutionSettings != null);

        if (this.HasResolution())
        {
            this.SetVerticalResolution(options.ResolutionSettings.VerticalResolution);
            this.SetHorizontalResolution(options.ResolutionSettings.HorizontalResolution);
        }

        this.SetCompressionRatios(options.CompressionRatios);
        this.SetComments(options.Comments);
        this.SetCodec(options.Codec);
        // The XMP data is assigned directly, unlike the other values that go through setters.
        this._xmpData = options.XmpData;
        this.SetIrreversible(options.Irreversible);
    }

    /// <summary>
    /// An empty state keeps 72 by 72 resolution, 24-bit depth and reversible conversion.
    /// </summary>
    public Jpeg2000SaveState()
    {
    }

    /// <summary>
    /// Gets the XMP data.
    /// </summary>
    /// <returns>Xmp package which will be stored in resulted Jpeg2000 image.</returns>
    public XmpPacketWrapper GetXmpData()
    {
        return this._xmpData;
    }

    public void SetXmpData(XmpPacketWrapper value)
    {
        this._xmpData = value;
    }

    /// <summary>
    /// Gets the vertical (Y) resolution. The default value: 72.0
    /// </summary>
    public double GetVerticalResolution()
    {
        return this.resolutionVertical;
    }

    public void SetVerticalResolution(double value)
    {
        this.resolutionVertical = value;
    }

    /// <summary>
    /// Gets the horizontal (X) resolution. The default value: 72.0
    /// </summary>
    public double GetHorizontalResolution()
    {
        return this.resolutionHorizontal;
    }

    public void SetHorizontalResolution(double value)
    {
        this.resolutionHorizontal = value;
    }

    /// <summary>
    /// Gets a value indicating whether the resolution parameters are set.
    /// </summary>
    public bool HasResolution()
    {
        return this.resolutionSettingsSet;
    }

    public void SetHasResolution(bool value)
    {
        this.resolutionSettingsSet = value;
    }

    /// <summary>
    /// Gets the comments.
    /// </summary>
    public string[] GetComments()
    {
        return this._comments;
    }

    public void SetComments(string[] value)
    {
        this._comments = value;
    }

    /// <summary>
    /// Gets the JPEG 2000 codec to use.
    /// </summary>
    public Jpeg2000Codec GetCodec()
    {
        return this._codec;
    }

    public void SetCodec(Jpeg2000Codec value)
    {
        this._codec = value;
    }

    /// <summary>
    /// Gets the bit depth. The default value is 24.
    /// </summary>
    public int GetBitDepth()
    {
        return this.bitDepth;
    }

    public void SetBitDepth(int value)
    {
        this.bitDepth = value;
    }

    /// <summary>
    /// Gets Jp2 export options resolution.
    /// </summary>
    /// <returns>The resolution settings.</returns>
    public ResolutionSetting CreateResolutionSetting()
    {
        // Built from the stored values even when no resolution was set, so it then carries the
        // defaults.
        return new ResolutionSetting(this.resolutionHorizontal, this.resolutionVertical);
    }

    /// <summary>
    /// Gets the compression ratios.
    /// </summary>
    public int[] GetCompressionRatios()
    {
        return this._compressionRatios;
    }

    public void SetCompressionRatios(int[] value)
    {
        this._compressionRatios = value;
    }

    /// <summary>
    /// Gets a value indicating whether irreversible conversion will be applied otherwise reversible
    /// </summary>
    public bool GetIrreversible()
    {
        return this.irreversible;
    }

    public void SetIrreversible(bool value)
    {
        this.irreversible = value;
    }

    /// <summary>
    /// Sets the resolution properties.
    /// </summary>
    /// <param name="resolution">Resolution settings.</param>
    public void ApplyResolution(ResolutionSetting resolution)
    {
        // A null setting leaves every value unchanged, including the flag.
        if (resolution != null)
        {
            this.resolutionSettingsSet = true;

            this.resolutionVertical = resolution.VerticalResolution;
            this.resolutionHorizontal = resolution.HorizontalResolution;
        }
    }
}
