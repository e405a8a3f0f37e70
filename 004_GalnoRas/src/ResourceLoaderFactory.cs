/*
 * Chooses the Slides resource-loading callback from the load options.
 */
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;

internal static class ResourceLoaderFactory
{
    public static Aspose.Slides.IResourceLoadingCallback CreateResourceLoader(LoadOptions options, ILogger logger)
    {
        // If external resources are not skipped, a timed handler is used. If they are skipped and
        // a whitelist is given, the timed handler is wrapped by the whitelist. If they are skipped
        // with no whitelist, a ResourceLoadingHandler with only the logger is used.
        return options.SkipExternalResources
            ? 
                options.WhitelistedResources.Count > 0
                    ? (Aspose.Slides.IResourceLoadingCallback)new ResourceLoadingWhitelist(
                        new ResourceLoadingHandler2(options.ResourceLoadingTimeout, logger),
                        options.WhitelistedResources,
                        logger)
                    : new ResourceLoadingHandler(logger)
            : new ResourceLoadingHandler2(options.ResourceLoadingTimeout, logger);
    }
}
