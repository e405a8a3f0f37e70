/*
 * Registers CGM export. It reports the CGM format and two product editions, and accepts a request
 * only when the options are CgmOptions. Each accepted export gets a new CgmExporter.
 */
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class CgmImageFormatHandler : IImageExporter3, ISegmentProvider
{
    private readonly FileFormat[] supportedFormats = { FileFormat.CGM };

    public CgmImageFormatHandler()
    {
    }

    public ProductEdition[] GetSegments()
    {
        return new[]{ ProductEdition.Paper_to_CAD, ProductEdition.CGM };
    }

    public FileFormat[] GetSupportedFormats()
    {
        return supportedFormats;
    }

    public bool CanExport2(Image image, ImageOptionsBase imageOptions)
    {
        // Any other options type, including null, gives false.
        return ((imageOptions) as CgmOptions) != null;
    }

    public IImageExporter Export2(Image image, ImageOptionsBase imageOptions)
    {
        return new CgmExporter();
    }
}
