using GalnoRas.Parser.Options;

/// <summary>
/// Handles <see cref="T:PagePreviewOptions"/> object and returns the real page preview options values.
/// </summary>
internal sealed class PagePreviewSettings
{
    #region Fields

    /// <summary>
    /// preview format
    /// </summary>
    private PagePreviewFormat format;

    /// <summary>
    /// resolution in DPI
    /// </summary>
    private int dpi;

    #endregion

    #region Constructors

    /// <summary>
    /// The values are stored as given, without any range check.
    /// </summary>
    public PagePreviewSettings(PagePreviewFormat format, int value)
    {
        this.setFormat(format);
        this.setDpi(value);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Handles a preview option.
    /// </summary>
    /// <returns>
    /// A pre-defined or accurate values of the preview page options
    /// </returns>
    public PagePreviewOptions CreateOptions()
    {
        PagePreviewFormat previewFormat = this.GetFormat();
        int customValue = this.GetResolution();

        return new PagePreviewOptions(previewFormat, customValue);
    }

    #endregion

    #region Accessors

    /// <summary>
    /// preview format header
    /// </summary>
    /// <returns>
    /// preview format
    /// </returns>
    public PagePreviewFormat GetFormat()
    {
        return this.format;
    }

    /// <summary>
    /// A setter of preview format
    /// </summary>
    /// <param name="format">Preview format</param>
    private void setFormat(PagePreviewFormat format)
    {
        this.format = format;
    }

    /// <summary>
    /// A getter of the resolution in DPI.
    /// </summary>
    /// <returns>
    /// an integer value
    /// </returns>
    public int GetResolution()
    {
        return this.dpi;
    }

    /// <summary>
    /// A setter of custom DPI ;
    /// </summary>
    /// <param name="value">Custom DPI set by user</param>
    private void setDpi(int value)
    {
        this.dpi = value;
    }


    /// <summary>
    /// Gets the zoom factor which is used to get a page stream of a document.
    /// </summary>
    /// <returns>the resolution divided by 72 DPI</returns>
    public double GetZoomFactor()
    {
        // 72 DPI is zoom 1. For example, 144 DPI gives 2.0 and 96 DPI gives about 1.333.
        return this.GetResolution() / 72d;
    }

    #endregion
}
