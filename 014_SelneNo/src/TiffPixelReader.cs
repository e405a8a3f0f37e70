/// <summary>
/// Reads TIFF tile data through a TileRasterizer. ProcessRegion runs it over the area with this
/// object as callback. GetHistogram reframes the shared PixelSource for one tile, seeks to its
/// stream position and returns come's integer array for that area.
/// </summary>
internal sealed class TiffPixelReader : TiffRegionLoader, IHistogramSource {
    private readonly TiffRasterLoader raster;
    public TiffPixelReader(TiffRasterLoader raster, SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.IPartialArgb32PixelLoader loader, SelneNo.Rectangle area) : base(raster, reader, loader, area) {
        this.raster = raster;
    }
    public override void ProcessRegion(SelneNo.Rectangle area) {
        TileRasterizer rasterizer = new TileRasterizer(raster.Width, raster.TileWidth, raster.TileHeight, PixelLoader);
        rasterizer.RenderTiles(area, this);
    }
    public int[] GetHistogram(int position, int x, int y, SelneNo.Rectangle area) {
        // The scanline's last argument is true only for MinIsWhite, unlike the base constructor,
        // which passes true for everything except MinIsBlack.
        PixelSource.AssignFrame(new PatternScanline(area, raster.TileWidth, 0, raster.Options.Photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsWhite));
        PixelSource.SeekPosition(position);
        return PixelSource.come(area);
    }
}
