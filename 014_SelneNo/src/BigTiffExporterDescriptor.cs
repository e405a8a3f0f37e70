/*
 * Describes the BigTiff exporter: building it registers a default BigTiffOptions instance for
 * FileFormat.BigTiff, and it accepts any export whose options are BigTiffOptions.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal sealed class BigTiffExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    internal BigTiffExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterOptions(
            StringDecoder.DecodeString(312535305),
            new BigTiffOptions(TiffExpectedFormat.Default),
            FileFormat.BigTiff);
    }

    public FileFormat SupportedFormat
    {
        get { return FileFormat.BigTiff; }
    }

    /// <summary>
    /// Only the options type decides; the image is not examined.
    /// </summary>
    public bool CanExport(Image image, ImageOptionsBase options)
    {
        return options is BigTiffOptions;
    }

    public IImageExporter CreateInstance()
    {
        // Each call returns a new exporter instance.
        return new FormatNameProvider();
    }
}
