/*
 * Applies an image filter region by region and writes the results back into a raster image. The
 * filter is built from the options and given the image's memory tracker and the target bounds.
 * Process writes each pixel block the filter returns for a region, and Dispose writes whatever the
 * filter still holds in its cache before it disposes the filter.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

/// <summary>
/// Argb-32 partial pixels loader which applies the filter to the loaded pixels.
/// </summary>
internal sealed class FilterPixelLoader : IPartialArgb32PixelLoader, System.IDisposable
{
    private readonly RasterImage _image;
    private readonly RegionCachingFilter _service;

    public FilterPixelLoader(RasterImage image, Rectangle rectangle, FilterOptionsBase options)
    {
        _image = image;
        // The cast throws if the options produce a filter of any other type.
        _service = (RegionCachingFilter)ImageFilter.CreateFilter(options);
        _service.SetOwner(image.GetMemoryTracker());
        _service.SetBounds(rectangle);
        // The image caches its data only when the filter reports a valid cache.
        if (_service.IsCacheValid())
        {
            image.CacheData();
        }
    }

    public void Process(Rectangle rectangle, int[] args, Point point, Point point1)
    {
        IEnumerable<PixelBlock> result = _service.CopyRegion(rectangle, args);
        // A null result means the filter has nothing to write for this region yet.
        if (result != null)
        {
            foreach (var filter in result)
            {
                _image.SaveArgb32Pixels(filter.GetBounds(), filter.GetPixels());
            }
        }
    }

    public void Dispose()
    {
        // This has to run before the filter is disposed, or the cached blocks would never reach
        // the image.
        IEnumerable<PixelBlock> filterServiceResults = _service.GetCachedPixels();
        if (filterServiceResults != null)
        {
            foreach (var filter in filterServiceResults)
            {
                _image.SaveArgb32Pixels(filter.GetBounds(), filter.GetPixels());
            }
        }

        _service.Dispose();
    }
}
