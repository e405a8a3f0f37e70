/*
 * Builds a three-layer detector chain around an UnknownFileLoader, with each layer wrapping the
 * previous one and sharing the logger; the outermost layer is returned.
 */
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Viewer.Logging;
#pragma warning disable CS1591
internal static class LoggerFactory
{
    public static IViewerFactory CreateLogger(ILogger logger)
    {
        var unknown = new UnknownFileLoader();
        var detector = new FileTypeDetector3(unknown, logger);
        var inner = new FileTypeDetector11(detector, logger);
        return new FileTypeDetector(inner, logger);
    }
}
