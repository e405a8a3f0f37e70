/// <summary>
/// Exports an image by building a CadRenderer with winding fill and the PDF product location from
/// the CAD rasterization options, then handing it to RenderPages; the save context comes from
/// ExportMapper.
/// </summary>
internal sealed class CadExporter : VectorImageExporter {
    [System.Runtime.CompilerServices.SpecialName]
    public override System.Type GetImageType() {
        return typeof(ZenviNor.FileFormats.Cad.EldeTix);
    }

    public override void Export(ZenviNor.Image image,
    System.IO.Stream stream, ZenviNor.ImageOptions.ImageOptionsBase options, ZenviNor.Rectangle
    bounds) {
        // The cast requires VectorRasterizationOptions to be a CadRasterizationOptions, or
        // InvalidCastException is thrown; a null value fails when PdfProductLocation is read.
        CadRenderer renderer = new CadRenderer(image, FillMode.Winding,
        ((ZenviNor.ImageOptions.CadRasterizationOptions)options.VectorRasterizationOptions).PdfProductLocation);
        RenderPages(image, renderer, stream, options, bounds);
    }

    internal override ImageBase CreateSaveContext(ZenviNor.ImageOptions.ImageOptionsBase
    options) {
        return ExportMapper.ConverterFor(options);
    }
}
