/// <summary>
/// Applies ImageFilters.ApplyContrast, with the gamma given at construction, to a raster region
/// through the tracker's two adjustment hooks.
/// </summary>
internal sealed class PaletteBrightnessOperation : RasterChangeTracker {
    private readonly float gamma;

    public PaletteBrightnessOperation(RasterCanvas source, ZenviNor.Rectangle bounds, float palImageGamma) : base(source, bounds) {
        gamma = palImageGamma;
    }

    protected override void AdjustEntries(ResultFactory2<System.Collections.Generic.IEnumerable<PolygonOutline>> palette) {
        foreach (PolygonOutline outline in palette.Invoke()) {
            ImageFilters.ApplyContrast(outline.Points(), gamma);
        }
    }

    protected override void AdjustPalette() {
        var palette = ffcw().GetPalette2();
        // Without a palette nothing is changed; otherwise the adjusted entries are wrapped in a
        // new ColorPalette and applied back to the source.
        if (palette != null) {
            var entries = palette.Argb32Entries;
            ImageFilters.ApplyContrast(entries, gamma);
            ffcw().ApplyPalette(new ZenviNor.ColorPalette(entries));
        }
    }
}
