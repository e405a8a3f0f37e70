/// <summary>
/// Renders a page by saving the handler's document as SVG into memory. Rasterization settings come
/// from the handler, and fonts are kept unless ConversionOptions.ExcludeFonts is set.
/// </summary>
internal sealed class MetafileView : SvgPageRenderer
{
    private readonly ImageViewHandler handler;
    protected override bool UsePageSuffixedIds()
    {
        return false;
    }
    private ImageViewHandler GetHandler()
    {
        return handler;
    }
    /// <summary>
    /// pageNumber is not used, and each call saves the whole document into a new MemoryStream.
    /// </summary>
    protected override System.IO.Stream OpenPageStream(int pageNumber)
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        SelneNo.ImageOptions.SvgOptions options = CreateSvgOptions();
        GetHandler().GetDocument().Save(stream, options);
        return stream;
    }
    private SelneNo.ImageOptions.SvgOptions CreateSvgOptions()
    {
        SelneNo.ImageOptions.SvgOptions options = new SelneNo.ImageOptions.SvgOptions();
        options.VectorRasterizationOptions = GetHandler().CreateRasterizationOptions();
        SvgFontStoreCallback callback = new SvgFontStoreCallback();
        callback.KeepFonts = !ConversionOptions.ExcludeFonts;
        options.Callback = callback;
        return options;
    }
}
