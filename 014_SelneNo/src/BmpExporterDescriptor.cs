/*
 * Describes the BMP exporter. Constructing it registers a BmpOptions instance under a decoded name
 * for FileFormat.Bmp. CanExport accepts only BmpOptions together with a non-null image, and
 * CreateInstance returns a new BmpExporter on each call.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class BmpExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    #region Constructors

    internal BmpExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterOptions(StringDecoder.DecodeString(312491292), new BmpOptions(), FileFormat.Bmp);
    }
    #endregion
    #region Properties

    public FileFormat SupportedFormat
    {
        get { return FileFormat.Bmp; }
    }

    #endregion

    #region Methods

    public bool CanExport(Image image, ImageOptionsBase options)
    {
        if (!(options is BmpOptions))
        {
            return false;
        }

        return image != null;
    }

    public IImageExporter CreateInstance()
    {
        return new BmpExporter();
    }
    #endregion
}
