/// <summary>
/// Loader callback that saves each delivered rectangle of ARGB32 pixels into the wrapped raster
/// image through SaveArgb32Pixels.
/// </summary>
internal sealed class RasterImagePixelLoader : SelneNo.IPartialArgb32PixelLoader
{
    private readonly SelneNo.RasterImage image;

    public RasterImagePixelLoader(SelneNo.RasterImage image) => this.image = image;

    public void Process(
      SelneNo.Rectangle area,
      int[] pixels,
      SelneNo.Point start,
      SelneNo.Point end)
    {
        this.image.SaveArgb32Pixels(area, pixels);
    }
}
