/*
 * Registers STP export: it reports the STP format and two product editions, and both export
 * methods return a new StpExporter. Only CanExport2 can accept a request.
 */
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class StpFormatHandler : IImageExporter3, ISegmentProvider, IExporter2
{
    private readonly ZenviNor.FileFormat[] supportedFormats = new ZenviNor.FileFormat[] { ZenviNor.FileFormat.STP };
    
    public StpFormatHandler() { }
    
    [System.Runtime.CompilerServices.SpecialName]
    public ProductEdition[] GetSegments() => new[] { ProductEdition.Paper_to_CAD, ProductEdition.STP };
    [System.Runtime.CompilerServices.SpecialName]
    public ZenviNor.FileFormat[] GetSupportedFormats() => supportedFormats;
    
    public bool CanExport2(ZenviNor.Image a, ZenviNor.ImageOptions.ImageOptionsBase b)
    {
        // Only the options type is checked; the image argument is ignored. CanExport below always
        // refuses.
        return b is ZenviNor.ImageOptions.StpOptions;
    }
    public IImageExporter Export2(ZenviNor.Image a, ZenviNor.ImageOptions.ImageOptionsBase b) => new StpExporter();
    
    public bool CanExport(ZenviNor.Image a, ZenviNor.ImageOptions.ImageOptionsBase b)
    {
        return false;
    }
    public IImageExporter Export(ZenviNor.Image a, ZenviNor.ImageOptions.ImageOptionsBase b) => new StpExporter();
}
