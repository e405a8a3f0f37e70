/// <summary>
/// Renders a page by saving the container's image as SVG into a memory stream, and acts as the
/// resource callback for that save. Raster images stay embedded under their suggested names. Fonts
/// are embedded unless options.ExcludeFonts is set. The finished SVG bytes are returned as UTF-8
/// text.
/// </summary>
internal sealed class SvgImageExporter : SvgPageRenderer, SelneNo.FileFormats.Svg.ISvgResourceKeeperCallback {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ImageContainer container;

    /// <summary>
    /// Element ids are written without a per-page suffix.
    /// </summary>
    protected override bool UsePageSuffixedIds() {
        return false;
    }

    private ImageContainer GetContainer() {
        return container;
    }

    protected override System.IO.Stream OpenPageStream(int pageNumber) {
        SelneNo.ImageOptions.SvgOptions options = CreateOptions();
        var stream = new System.IO.MemoryStream();
        GetContainer().GetImage().Save(stream, options);
        // The stream is rewound so the caller reads the SVG from its first byte.
        stream.Position = 0;
        return stream;
    }

    private SelneNo.ImageOptions.SvgOptions CreateOptions() {
        var options = new SelneNo.ImageOptions.SvgOptions();
        // Registering this exporter lets the three resource callbacks below run during Save.
        options.Callback = this;
        return options;
    }

    public string OnImageResourceReady(byte[] imageData, SelneNo.FileFormats.Svg.SvgImageType imageType, string suggestedFileName, ref bool useEmbeddedImage) {
        useEmbeddedImage = true;
        return suggestedFileName;
    }

    public void OnFontResourceReady(SelneNo.FileFormats.Svg.FontStoringArgs args) {
        args.FontStoreType = options.ExcludeFonts ? SelneNo.FileFormats.Svg.FontStoreType.None : SelneNo.FileFormats.Svg.FontStoreType.Embedded;
    }

    public string OnSvgDocumentReady(byte[] svgData, string suggestedFileName) {
        return System.Text.Encoding.UTF8.GetString(svgData);
    }
}
