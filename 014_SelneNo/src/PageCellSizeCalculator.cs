using SelneNo;

/// <summary>
/// Calculates a cell size from the scale table and the page resolution.
/// </summary>
internal sealed class PageCellSizeCalculator : ImageLayoutBase
{
    /// <summary>
    /// The scale table holds width and height pairs at 2i and 2i+1, each divided by its resolution;
    /// for example 300 at 150 gives 2. The current index is used, not the index argument.
    /// </summary>
    protected override SizeF GetCellSize(int index, SizeContext context)
    {
        SizeF size = default(SizeF);
        PageLayoutSettings settings = pageLayout;
        float scaleX = 1f / PageLayoutMetrics.GetResolutionX(settings);
        float scaleY = 1f / PageLayoutMetrics.GetResolutionY(settings);
        ScaleTable scales = GetScaleTable();
        size.Width = scales.GetValue(GetCurrentIndex() * 2) * scaleX;
        size.Height = scales.GetValue(GetCurrentIndex() * 2 + 1) * scaleY;
        return size;
    }
}
