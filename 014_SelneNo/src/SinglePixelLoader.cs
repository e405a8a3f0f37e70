/// <summary>
/// Reads the colour of one pixel. It asks the image load tracker to load a 1-by-1 area into a
/// private loader, which keeps the single ARGB value it receives.
/// </summary>
internal sealed class SinglePixelLoader : SelneNo.IPartialArgb32PixelLoader
{
    private SelneNo.Color color;

    private SinglePixelLoader()
    {
    }

    internal static SelneNo.Color GetPixelColor(SelneNo.RasterImage image, SelneNo.Point point)
    {
        var loader = new SinglePixelLoader();
        var area = new SelneNo.Rectangle(point.X, point.Y, 1, 1);
        ImageLoadTracker tracker = ImageLoadTracker.GetInstance();
        // The progress notice is keyed by the tracker's and the image's hash codes combined with
        // XOR, and it is sent before the load is requested.
        tracker.NotifyProgress(image, tracker.GetHashCode() ^ image.GetHashCode());
        tracker.NotifyLoad(image, area, loader);
        return loader.color;
    }

    public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        // Any area other than exactly one pixel is rejected, so pixels[0] holds the requested
        // pixel.
        if (pixelsRectangle.Width != 1 || pixelsRectangle.Height != 1)
        {
            throw new System.ArgumentException(StringTable.GetString(1522791890), StringTable.GetString(1522791852));
        }

        color = SelneNo.Color.FromArgb(pixels[0]);
    }
}
