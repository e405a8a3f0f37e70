/// <summary>
/// Loads TIFF pixels or raw data for a rectangle through RectangleTiler. When dqif is set, the
/// per-region reader covers the full frame, starting at (0, 0) with size dqig by dqih; otherwise it
/// covers only the requested rectangle. Tiling always runs over the requested rectangle, with
/// czwh() as the progress source.
/// </summary>
[Configuration(FormatKind.Standard)]
internal sealed class TiffRasterLoader : FrameLoader {
    public TiffRasterLoader(SelneNo.ImageOptions.TiffOptions options, int width, int height, SelneNo.LoadOptions loadOptions) : base(options, width, height, loadOptions) {
    }
    [DefaultConstructor]
    private protected TiffRasterLoader() {
    }
    public override void LoadPixels(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.Rectangle rectangle, SelneNo.IPartialArgb32PixelLoader loader) {
        SelneNo.Rectangle area = dqif ? new SelneNo.Rectangle(0, 0, dqig, dqih) : rectangle;
        IRectangleStatistics source = dqif ? new TiffPixelReader(this, reader, loader, area) : new TiffRegionLoader(this, reader, loader, rectangle);
        source.SetTag(dqia.dobu());
        RectangleTiler.ProcessRegion(rectangle, (IPixelSource)source, (IProgressSource)czwh());
    }
    public override void LoadRawData(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.Rectangle rectangle, SelneNo.RawDataSettings settings, SelneNo.IPartialRawDataLoader loader) {
        SelneNo.Rectangle area = dqif ? new SelneNo.Rectangle(0, 0, dqig, dqih) : rectangle;
        // The raw-data loader is disposed when tiling ends, whether tiling succeeds or throws.
        TiffPartialLoaderBase partialLoader = dqif ? new ByteTiffRegionLoader(this, reader, settings, loader, area) : new fue(this, reader, settings, loader, area);
        using (partialLoader) {
            RectangleTiler.ProcessRegion(rectangle, (IPixelSource)partialLoader, (IProgressSource)czwh());
        }
    }
}
