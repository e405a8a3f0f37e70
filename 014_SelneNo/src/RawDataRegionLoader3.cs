/// <summary>
/// Raw-data loader over a clipped region of a raster image that hands each chunk, with its
/// rectangle and start and end points, to a shared script engine run over a resource stream.
/// </summary>
internal sealed class RawDataRegionLoader3 : ClippedSourceBase, SelneNo.IPartialRawDataLoader
{
    private readonly SelneNo.IPartialRawDataLoader rawDataLoader;
    private readonly SelneNo.RawDataSettings rawDataSettings;

    public RawDataRegionLoader3(SelneNo.RasterImage image, SelneNo.Rectangle bounds, SelneNo.RawDataSettings settings, SelneNo.IPartialRawDataLoader loader)
        : base(image, bounds)
    {
        // Settings are required; the inner loader is stored even when null.
        if (settings == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522540488));
        }

        rawDataLoader = loader;
        rawDataSettings = settings;
    }

    public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end)
    {
        object[] arguments = new object[5];
        arguments[0] = this;
        arguments[1] = rectangle;
        arguments[2] = data;
        arguments[3] = start;
        arguments[4] = end;
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }

    /// <summary>
    /// The load options are dropped and the four-argument path is used.
    /// </summary>
    public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end, SelneNo.LoadOptions options)
    {
        Process(rectangle, data, start, end);
    }
}
