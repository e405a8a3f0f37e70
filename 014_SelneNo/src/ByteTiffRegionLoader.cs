/// <summary>
/// Loads a TIFF region tile by tile. ProcessRegion hands the area to a TileLoader that calls back
/// GetPixels, which reframes and seeks the shared reader, reads the raw tile bytes, reverses their
/// bit order, compacts the rows and passes them through bcba for the result.
/// </summary>
internal sealed class ByteTiffRegionLoader : fue, IPixelSource3 {
    public ByteTiffRegionLoader(TiffRasterLoader raster, SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.RawDataSettings settings, SelneNo.IPartialRawDataLoader loader, SelneNo.Rectangle area) : base(raster, reader, settings, loader, area) {
    }
    public override void ProcessRegion(SelneNo.Rectangle area) {
        // bcax is used when set, otherwise bcaw.
        TileLoader tileLoader = new TileLoader(aenq.Width, aenq.TileWidth, aenq.TileHeight, bcay, bcax ?? bcaw, aenw);
        tileLoader.ProcessTiles(area, this);
    }
    public byte[] GetPixels(int position, int x, int y, SelneNo.Rectangle area) {
        // The painter's last argument is true only for MinIsWhite photometrics.
        blyu.AssignFrame(new BitRowPainter(area, aenq.TileWidth, 0, aenq.Options.Photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsWhite));
        blyu.SeekPosition(position);
        byte[] data = blyu.ReadRegion(area);
        TiffFrameCodec.ReverseBits(data, 0, data.Length);
        RawDataCompactor.CompactRows(data, area, bcaw, aenq);
        return bcba(data, area);
    }
}
