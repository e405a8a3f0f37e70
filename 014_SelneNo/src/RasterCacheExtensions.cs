/*
 * Applies a popularity palette to cached raster images that need one. ApplyPageOptions asks
 * CacheRequired whether the image or any container above it has AutoAdjustPalette set. If so, it
 * applies the palette and stops. Otherwise it recurses into each RasterCachedImage page of a
 * multipage image.
 */
using SelneNo;

[Api]
internal static class RasterCacheExtensions
{
    [Api]
    internal static void ApplyPageOptions(RasterCachedImage _this)
    {
        PaletteMiningOptions options;
        if (CacheRequired(_this))
        {
            // Alpha is kept only when the image reports HasAlpha.
            options = PaletteMiningOptions.CreatePopularity();
            options.SetPreserveAlpha(_this.HasAlpha);

            _this.ApplyPalette(options);
            return;
        }

        IMultipageImage multiPageImage = _this as IMultipageImage;
        if (multiPageImage is null)
        {
            return;
        }

        Image[] pages = multiPageImage.Pages;

        // Pages that are not RasterCachedImage are skipped.
        for (int i = 0; i < pages.Length; i++)
        {
            if (pages[i] is RasterCachedImage cachedImage)
            {
                ApplyPageOptions(cachedImage);
            }
        }
    }

    [Api]
    private static bool CacheRequired(Image image)
    {
        // Walks up the Container chain. For example, a page whose container has AutoAdjustPalette
        // set returns true even if the page's own flag is false.
        Image parentImage = image.Container;

        if (parentImage is not null && CacheRequired(parentImage))
        {
            return true;
        }

        return image.AutoAdjustPalette;
    }
}
