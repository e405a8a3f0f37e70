/*
 * Turns off automatic palette adjustment on a raster image and its related images, and Dispose
 * puts the earlier settings back; because it is an IDisposable, a using block fits it. savedStates
 * holds the earlier AutoAdjustPalette values in order, with index 0 for the main image and then
 * one slot per related image in array order. Before clearing the flags, DisablePaletteAdjust
 * applies page options to the main image.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class PaletteRestorer : IDisposable
{
    [Serializable]
    private sealed class PaletteFilters
    {
        public static readonly PaletteRestorer.PaletteFilters Instance;
        public static ItemPredicate<Image, bool> IsImage;
        public static ItemPredicate<RasterCachedImage, bool> IsRasterCachedImage;

        static PaletteFilters()
        {
            PaletteRestorer.PaletteFilters.Instance = new PaletteRestorer.PaletteFilters();
        }

        internal bool IsRasterCached(Image z)
        {
            return z is RasterCachedImage;
        }

        internal bool GetAutoAdjustPalette(RasterCachedImage g)
        {
            return g.AutoAdjustPalette;
        }
    }

    private readonly RasterCachedImage image;

    private readonly RasterCachedImage[] relatedImages;

    private readonly List<bool> savedStates;

    public void DisablePaletteAdjust()
    {
        RasterCacheExtensions.ApplyPageOptions(this.image);
        this.image.AutoAdjustPalette = false;
        if (this.relatedImages == null)
        {
            return;
        }
        RasterCachedImage[] array = this.relatedImages;
        foreach (RasterCachedImage item in array)
        {
            item.AutoAdjustPalette = false;
        }
    }

    public void Dispose()
    {
        int num = 0;
        this.image.AutoAdjustPalette = this.savedStates[num];
        if (this.relatedImages == null)
        {
            return;
        }
        RasterCachedImage[] array = this.relatedImages;
        foreach (RasterCachedImage item in array)
        {
            // The pre-increment makes the first related image read index 1, because slot 0 belongs
            // to the main image.
            item.AutoAdjustPalette = this.savedStates[++num];
        }
    }
}
