/// <summary>
/// Reports the product editions and the file formats this exporter serves; STL is the only format.
/// It accepts an export request only when the options object is StlOptions, and it answers each
/// accepted request with a new StlExporter2 without looking at the image.
/// </summary>
internal sealed class ExporterBase : IImageExporter3, ISegmentProvider {
    private readonly ZenviNor.FileFormat[] supportedFormats = new ZenviNor.FileFormat[]{ZenviNor.FileFormat.STL};

    [System.Runtime.CompilerServices.SpecialName]
    public ProductEdition[] GetSegments()
    {
        return new ProductEdition[2]
        {
            ProductEdition.Paper_to_CAD,
            ProductEdition.STL
        };
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ZenviNor.FileFormat[] GetSupportedFormats()
    {
        return supportedFormats;
    }
    
    public bool CanExport2(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options)
    {
        return options is ZenviNor.ImageOptions.StlOptions;
    }
    
    public IImageExporter Export2(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options)
    {
        return new StlExporter2();
    }
}
