/*
 * Wraps a filter from ImageFilterBase, cast to PixelBufferSource, as a partial ARGB32 pixel loader
 * for a RasterImage. Each Process call hands a line of pixels to the filter and saves back
 * whatever regions it returns; Dispose saves the regions the filter still holds and then disposes
 * it, so some results may reach the image only once Dispose runs.
 */
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

internal sealed class PartialArgb32Loader : IPartialArgb32PixelLoader, System.IDisposable
    {
        private readonly RasterImage image;
        private readonly PixelBufferSource source;

        public PartialArgb32Loader(RasterImage image, Rectangle bounds, FilterOptionsBase options)
        {
            this.image = image;
            // The cast throws InvalidCastException if the options produce a filter of another
            // type.
            source = (PixelBufferSource)ImageFilterBase.CreateFilter(options);
            source.MemoryMgr = image.GetMemoryManager();
            source.SetBounds(bounds);
            // When the filter owns its buffer, the image caches its data first.
            if (source.IsBufferOwned())
            {
                image.CacheData();
            }
        }

        public void Process(Rectangle area, int[] argb32Line, Point lineStart, Point pixelStart)
        {
            // A null result saves nothing; otherwise each region is written with its own bounds
            // and indices.
            System.Collections.Generic.IEnumerable<ClipRegion> regions = source.ReadPixels(area, argb32Line);
            if (regions != null)
            {
                foreach (ClipRegion region in regions)
                {
                    image.SaveArgb32Pixels(region.GetBounds(), region.GetIndices());
                }
            }
        }

        public void Dispose()
        {
            System.Collections.Generic.IEnumerable<ClipRegion> regions = source.GetPixels();
            if (regions != null)
            {
                foreach (ClipRegion region in regions)
                {
                    image.SaveArgb32Pixels(region.GetBounds(), region.GetIndices());
                }
            }
            source.Dispose();
        }
    }
