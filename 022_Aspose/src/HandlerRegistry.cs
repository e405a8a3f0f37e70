/*
 * When the class is first used, fills a static list with one instance of each of seven filter
 * types.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the registered handlers.
/// </summary>
internal static class HandlerRegistry
{
    private static System.Collections.Generic.List<FilterBase2> filters = new System.Collections.Generic.List<FilterBase2>();

    static HandlerRegistry()
    {
        // List order follows these Add calls, from EmptyFilterType through ImageDataHelper.
        filters.Add(new EmptyFilterType());
        filters.Add(new ResourceBlock2());
        filters.Add(new HandlerTypeThree());
        filters.Add(new HandlerTypeFour());
        filters.Add(new DefaultCodecOptions());
        filters.Add(new ImageExporter());
        filters.Add(new ImageDataHelper());
    }
}
