/*
 * Chooses the resource-loading callback. Normal loads use ResourceLoader3 with the configured
 * timeout. When external resources are skipped, a non-empty whitelist wraps that loader in a
 * filter, and an empty whitelist yields EmptyResourceLoader.
 */
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;

internal static class ResourceLoaderFactory2
{
    public static ZenbeMex.Loading.IResourceLoadingCallback Create(LoadOptions options, ILogger logger)
    {
        if (options.SkipExternalResources)
        {
            if (options.WhitelistedResources.Count > 0)
            {
                return new ResourceLoadingFilter(new ResourceLoader3(options.ResourceLoadingTimeout, logger), options.WhitelistedResources, logger);
            }

            return new EmptyResourceLoader(logger);
        }

        return new ResourceLoader3(options.ResourceLoadingTimeout, logger);
    }
}
