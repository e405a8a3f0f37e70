/*
 * Chooses how external resources are loaded. With skipping off, every resource goes through a
 * timed loader. With skipping on, a non-empty whitelist wraps that loader in a filter, while an
 * empty whitelist blocks all loading.
 */
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;

internal static class ResourceLoadingFactory
{
    public static Aspose.Slides.IResourceLoadingCallback CreateLoadingCallback(LoadOptions options, ILogger logger)
    {
        if (options.SkipExternalResources)
        {
            if (options.WhitelistedResources.Count > 0)
                return new ResourceLoadingFilter(new ResourceLoader4(options.ResourceLoadingTimeout, logger), options.WhitelistedResources, logger);

            return new ResourceBlocker(logger);
        }

        return new ResourceLoader4(options.ResourceLoadingTimeout, logger);
    }
}
