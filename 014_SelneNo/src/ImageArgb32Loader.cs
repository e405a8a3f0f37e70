/// <summary>
/// Saves loaded ARGB32 pixel rows into a raster image.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ImageArgb32Loader : SelneNo.IPartialArgb32PixelLoader
{
    [Serialized]
    private SelneNo.RasterImage image;

    [DefaultConstructor]
    public ImageArgb32Loader()
    {
    }

    public ImageArgb32Loader(SelneNo.RasterImage image)
    {
        this.image = image;
    }

    /// <summary>
    /// Saves the pixel row into the image.
    /// </summary>
    /// <param name="rowRect">The row rectangle.</param>
    /// <param name="pixelsRow">The pixels row.</param>
    /// <param name="loadPoint">The load point.</param>
    /// <param name="savePoint">The save point.</param>
    public void Process(SelneNo.Rectangle rowRect, int[] pixelsRow, SelneNo.Point loadPoint, SelneNo.Point savePoint)
    {
        image.SaveArgb32Pixels(rowRect, pixelsRow);
    }
}
