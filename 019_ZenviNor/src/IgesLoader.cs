/*
 * Loads IGES files as images. CanLoad builds a GeometryCache over the stream and accepts the
 * stream only when the resulting metadata reader reports a known version. Load builds another
 * cache and wraps its status in an IgesImage.
 */
using ZenviNor;

internal sealed class IgesLoader : IImageLoader2
{
    public Image Load(StreamContainer stream, LoadOptions options)
    {
        HandlerRegistry2.DisposeStream<ZenviNor.FileFormats.Iges.IgesImage>(stream, 3);

        var cache = new GeometryCache(new AsciiStreamReader(stream));

        return new ZenviNor.FileFormats.Iges.IgesImage(cache.GetStatus());
    }

    public bool CanLoad(StreamContainer stream, LoadOptions options)
    {
        IMetadataReader metadataReader = null;
        try
        {
            var cache = new GeometryCache(new AsciiStreamReader(stream));
            metadataReader = cache.CreateResult(false);

            if (metadataReader != null && metadataReader.GetVersionKind() != VersionKind.Unknown)
            {
                return true;
            }
        }
        catch
        {
            // Any exception thrown while probing is written to the console, and the stream is
            // treated as not IGES.
            System.Console.WriteLine(ResourceStrings2.GetString(-923417932));
        }

        return false;
    }

    static IgesLoader() => HandlerRegistry2.RegisterEntry(3, 333222111, 304343, 1600110462);
}
