using GalnoRas.Watermark;

/// <summary>
/// Page metrics for a watermark, taken from the image's own width and height, so all placement is
/// in that image's pixels.
/// </summary>
internal sealed class WatermarkPlacement : PageMarginsBase
{
    private readonly ImageContentPart _image;

    public WatermarkPlacement(ImageContentPart image)
    {
        _image = image;
    }

    /// <summary>
    /// Gets the page width.
    /// </summary>
    public override double PageWidth => _image.GetWidth();

    /// <summary>
    /// Gets the page height.
    /// </summary>
    public override double PageHeight => _image.GetHeight();

    /// <summary>
    /// Gets the unit of measurement.
    /// </summary>
    public override UnitOfMeasurement MeasureUnit => UnitOfMeasurement.Pixel;

    public override LengthUnit GetLayoutSettings => LengthUnit.Absolute;
}
