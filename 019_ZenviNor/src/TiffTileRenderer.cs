/// <summary>
/// Renders TIFF tiles by passing each tile's bounds, with both option objects captured at
/// construction, to the supplied JpegImageWriter.
/// </summary>
internal sealed class TiffTileRenderer : TiledImageRenderer
{
    private readonly RenderOptions6 renderOptions;
    private readonly IRenderOptions2 renderSettings;
    public TiffTileRenderer(ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamReader reader, long offset, TiffTagSet tags, RenderOptions6 renderOptions, IRenderOptions2 renderSettings) : base(reader, offset, tags)
    {
        this.renderOptions = renderOptions;
        this.renderSettings = renderSettings;
    }
    protected override void RenderTile(JpegImageWriter writer, ZenviNor.Rectangle bounds)
    {
        writer.Render(bounds, renderOptions, renderSettings);
    }
}
