/*
 * Applies one brightness amount, fixed at construction, through two hooks of its change-tracking
 * base. One hook adjusts the int array of every outline the factory returns; the other adjusts the
 * palette of the tracked raster.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class ColorPaletteAdjuster : RasterChangeTracker
{
    private readonly int brightness;

    public ColorPaletteAdjuster(RasterCanvas canvas, Rectangle source, int val)
        : base(canvas, source)
    {
        this.brightness = val;
    }

    protected override void AdjustEntries(ResultFactory2<IEnumerable<PolygonOutline>> outlinesList)
    {
        foreach (PolygonOutline outline in outlinesList.Invoke())
        {
            int[] entry = outline.Points();
            ImageFilters.ApplyBrightness(entry, brightness);
        }
    }
    protected override void AdjustPalette()
    {
        IColorPalette property = ffcw().GetPalette2();
        // A raster without a palette is left as it is.
        if (property != null)
        {
            int[] entries = property.Argb32Entries;
            ImageFilters.ApplyBrightness(entries, brightness);
            ffcw().ApplyPalette(new ColorPalette(entries));
        }
    }
}
