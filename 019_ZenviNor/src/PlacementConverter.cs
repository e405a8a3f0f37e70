/// <summary>
/// Builds render options from drawing and export settings.
/// </summary>
internal static class PlacementConverter
{
    /// <summary>
    /// Picks the result in priority order. A non-null palette is converted through ToPlacement;
    /// otherwise the canvas is returned as it is; when both are null, a new default RenderOptions
    /// is returned. settings itself must not be null.
    /// </summary>
    public static RenderOptions ToPlacementOrDefault(DrawingSettings2 settings)
    {
        RenderOptions result = null;
        if (settings.GetPalette() != null)
        {
            result = ToPlacement(settings.GetPalette());
        }
        else if (settings.GetCanvas() == null)
        {
            result = new RenderOptions();
        }
        else
        {
            result = settings.GetCanvas();
        }
        return result;
    }

    /// <summary>
    /// Builds a new RenderOptions on each call by copying five values from options, which must not
    /// be null. The palette value is converted to Direction2 by an explicit cast, with no check on
    /// its range.
    /// </summary>
    public static RenderOptions ToPlacement(ExportOptions3 options)
    {
        RenderOptions result = new RenderOptions();
        result.SetQuality(options.GetQuality());
        result.SetWidth(options.GetDepth());
        result.SetHeight(options.GetColorMode());
        result.SetDepth(options.GetCompression());
        result.SetState((Direction2)options.GetColorPalette());
        return result;
    }
}
