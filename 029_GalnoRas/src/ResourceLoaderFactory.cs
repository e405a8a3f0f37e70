/*
 * Picks an Aspose.Cells stream provider from the load options. If external resources are skipped,
 * a non-empty whitelist wraps the timed resource provider in a filter, and an empty whitelist
 * gives a plain provider. Otherwise the timed provider is used directly.
 */
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Logging;

/// @x Helper methods for working with a stream provider.
internal static class ResourceLoaderFactory
{
    public static Aspose.Cells.IStreamProvider CreateStreamProvider(LoadOptions options, ILogger logger)
    {
        if (options.SkipExternalResources)
        {
            if (options.WhitelistedResources.Count > 0)
                return new FilteredStreamProvider(new CellsResourceStreamProvider(options.ResourceLoadingTimeout, logger), options.WhitelistedResources, logger);
            else
                return new CellsStreamProvider(logger);
        }
        else
            return new CellsResourceStreamProvider(options.ResourceLoadingTimeout, logger);
    }
}
