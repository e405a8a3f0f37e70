/*
 * Serves GLB and GLTF export by choosing exporter objects. CanExport accepts only GltfImageBase
 * images, CanExport2 only GlbOptions or GltfOptions, and Export picks the exporter from the option
 * type. GetSupportedFormats hands out the same array instance on each call, so a change made by
 * one caller is seen by later ones.
 */
using ZenviNor.FileFormats.GLB;
using ZenviNor.ImageOptions;

internal sealed class GltfFormatHandler : IImageExporter3, ISegmentProvider, IExporter2
{
	#region Fields

    private readonly ZenviNor.FileFormat[] supportedFormats = new ZenviNor.FileFormat[] {
        ZenviNor.FileFormat.GLB, 
        ZenviNor.FileFormat.GLTF
    };
    #endregion

	#region Methods

    public ProductEdition[] GetSegments()
    {
        return new ProductEdition[] { ProductEdition.Paper_to_CAD, ProductEdition.GLB_GLTF };
    }

    public ZenviNor.FileFormat[] GetSupportedFormats()
    {
        return this.supportedFormats;
    }

    public bool CanExport2(ZenviNor.Image image, ImageOptionsBase options)
    {
        if (options is GlbOptions) { return true; }
        return options is GltfOptions;
    }

    public IImageExporter Export2(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options)
    {
        // Returns a GlbExporter whatever the options, GltfOptions included.
        return new GlbExporter();
    }

    public bool CanExport(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options)
    {
        return image is GltfImageBase;
    }

    public IImageExporter Export(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options)
    {
        if (options is GlbOptions) { return new GlbImageExporter(); }
        if (options is GltfOptions) { return new GltfImageExporter2(); }

        // Options of any other type yield null rather than an exception.
        return null;
    }
	#endregion
}
