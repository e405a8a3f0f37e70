/// <summary>
/// Pixel adapter over a csi source: SaveArgb32Pixels hands the rectangle and buffer to LoadPixels
/// of a new enabled ArgbPixelLoader3, and CreateDecoder wraps the cached data in the same class.
/// </summary>
internal sealed class ArgbPixelLoader2 : RasterImageAdapter<int>
{
    public ArgbPixelLoader2(csi source, SelneNo.RasterImage image) : base(source, image)
    {
    }

    private csi GetSource() => (csi)(object)this.Source;

    public override void SaveArgb32Pixels(SelneNo.Rectangle rectangle, int[] pixels)
    {
        new ArgbPixelLoader3(true, this.GetSource()).LoadPixels(rectangle, pixels);
    }

    protected override RasterLoaderBase<int> CreateDecoder(bool enabled, CachedDataItem<int> data)
    {
        return new ArgbPixelLoader3(enabled, (csi)(object)data);
    }
}
