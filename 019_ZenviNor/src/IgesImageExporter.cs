/// <summary>
/// Exports IGES images. Export renders an IgesImage page by page with RenderPages, through an
/// IgesPageRenderer in solid fill mode, and any other image type throws ArgumentException. The save
/// context for given options comes from ExportMapper.ConverterFor.
/// </summary>
internal sealed class IgesImageExporter : VectorImageExporter {
    public override System.Type GetImageType() {
        return typeof(ZenviNor.FileFormats.Iges.IgesImage);
    }
    public override void Export(ZenviNor.Image image, System.IO.Stream stream, ZenviNor.ImageOptions.ImageOptionsBase options, ZenviNor.Rectangle bounds) {
        if (image is ZenviNor.FileFormats.Iges.IgesImage) {
            IgesPageRenderer pageRenderer = new IgesPageRenderer((ZenviNor.FileFormats.Iges.IgesImage)image, FillMode.Solid);
            RenderPages(image, pageRenderer, stream, options, bounds);
            return;
        }
        throw new System.ArgumentException(ResourceStrings2.GetString(-923314817));
    }
    internal override ImageBase CreateSaveContext(ZenviNor.ImageOptions.ImageOptionsBase options) {
        return ExportMapper.ConverterFor(options);
    }
}
