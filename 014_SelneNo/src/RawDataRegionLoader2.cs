/*
 * Clipped raster source that receives partial raw-data callbacks for a rectangle of an image. Each
 * Process call hands the object itself and its arguments to the shared script engine, and the
 * overload that takes load options forwards to the plain overload without them.
 */
using SelneNo;

internal sealed class RawDataRegionLoader2 : ClippedRasterSource, IPartialRawDataLoader
{
    private readonly RawDataSettings rawDataSettings;
    private readonly IPartialRawDataLoader loader;

    public RawDataRegionLoader2(RasterImage image, Rectangle rectangle, IPartialRawDataLoader loader, RawDataSettings settings)
        : base(image, rectangle, null, false)
    {
        this.loader = loader;
        // The settings are replaced by their Clone result before being validated and stored.
        settings = settings.Clone();
        ClippedSourceBase.ValidateSettings(settings);
        this.rawDataSettings = settings;
    }

    public void Process(Rectangle rectangle, byte[] data, Point start, Point end)
    {
        object[] args = new object[] { this, rectangle, data, start, end };
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "28R/I`5Ta'", args);
    }

    public void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions)
    {
        this.Process(rectangle, data, start, end);
    }
}
