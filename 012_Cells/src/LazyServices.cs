/// <summary>
/// Holds four helper objects that each getter creates with its parameterless constructor on first
/// request. Every later call returns that same instance, so only the services that are asked for
/// get created, and all callers share one instance of each.
/// </summary>
internal sealed class LazyServices
{
    private ExportOptions2
    layout;
    private EntryCollection3
    geometry;
    private PaletteCache
    palette;
    private MeasureCache
    measure;
    internal ExportOptions2 GetLayout()
    {
        {
            if (layout == null)
            {
                layout = new ExportOptions2();
            }
            return layout;
        }
    }
    internal EntryCollection3 GetGeometry()
    {
        {
            if (geometry == null)
            {
                geometry = new EntryCollection3();
            }
            return geometry;
        }
    }
    internal PaletteCache GetPalette()
    {
        {
            if (palette == null)
            {
                palette = new PaletteCache();
            }
            return palette;
        }
    }
    internal MeasureCache GetMeasure()
    {
        {
            if (measure == null)
            {
                measure = new MeasureCache();
            }
            return measure;
        }
    }
}
