internal sealed class Jpeg2000Handler : ICadFilterWithCriteria, IDataProvider
{
    // Registers the JPEG2000 options with the handler registry
    internal Jpeg2000Handler()
    {
        HandlerRegistry9.RegisterHandler(ResourceStrings2.GetString(-923696949), new Jpeg2000Options());
    }

    // Return export format as JPEG2000
    [System.Runtime.CompilerServices.SpecialName]
    public ImageFormat5 GetImageFormat()
    {
        return ImageFormat5.Jpeg2000;
    }

    // Check if handler supports given image and options
    public bool Matches(CadRasterImage2 image, ImageBase options)
    {
        // Only a non-null image paired with Jpeg2000Options is accepted; any other options type is
        // rejected even for a valid image.
        if (image != null && options is Jpeg2000Options)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A new exporter is created on every call, so no state is shared between exports.
    /// </summary>
    public IExporter GetFilterResult()
    {
        return new Jpeg2000Exporter();
    }
}
