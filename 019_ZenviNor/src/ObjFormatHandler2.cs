/*
 * Export entry for OBJ: it reports one format and two editions, accepts only ObjOptions, and
 * returns a new ObjExporter per call whatever the image.
 */
using System.Runtime.CompilerServices;
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class ObjFormatHandler2 : IImageExporter3, ISegmentProvider
{
    private readonly FileFormat[] supportedFormats = { FileFormat.OBJ };

    [SpecialName]
    public ProductEdition[] GetSegments()
    {
        // A new array is built on each call, whereas GetSupportedFormats hands every caller the
        // same field array.
        return new[] { ProductEdition.Paper_to_CAD, ProductEdition.OBJ };
    }

    [SpecialName]
    public FileFormat[] GetSupportedFormats()
    {
        return supportedFormats;
    }

    public bool CanExport2(Image image, ImageOptionsBase saveOptions)
    {
        return saveOptions is ObjOptions;
    }

    public IImageExporter Export2(Image image, ImageOptionsBase saveOptions)
    {
        return new ObjExporter();
    }
}
