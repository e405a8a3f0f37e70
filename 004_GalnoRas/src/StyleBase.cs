/*
 * Abstract style contract for IShapeStyle, declared as alternating methods: a parameterless getter
 * followed by a one-argument setter of the same type, giving three Color pairs, five bool pairs,
 * two string pairs and four int pairs.
 */
using System.Drawing;

internal abstract class StyleBase : IShapeStyle
{
    /// <summary>
    /// Getters and setters here do not share names, so each getter is paired with the setter
    /// declared right after it by matching type, for example Tint with BackgroundColor and Width
    /// with LineStyle.
    /// </summary>
    internal abstract Color Tint();

    internal abstract void BackgroundColor(Color p0);

    internal abstract Color Shade();

    internal abstract void ForegroundColor(Color p0);

    internal abstract Color Highlight();

    internal abstract void BorderColor(Color p0);

    internal abstract bool Visibility();

    internal abstract void LineIsAuto(bool p0);

    internal abstract string Caption();

    internal abstract void LineFormattingType(string p0);

    internal abstract int Width();

    internal abstract void LineStyle(int p0);

    internal abstract int Height();

    internal abstract void GapDepth(int p0);

    internal abstract int Depth();

    internal abstract void GapWidth(int p0);

    internal abstract int Weight();

    internal abstract void Style(int p0);

    internal abstract bool Enabled();

    internal abstract void IsRectangularCornered(bool p0);

    internal abstract bool DataTableShown();

    internal abstract void ShowDataTable(bool p0);

    internal abstract bool Hidden();

    internal abstract void ShowLegend(bool p0);

    internal abstract string Label();

    internal abstract void PlotEmptyCellsType(string p0);

    internal abstract bool Active();

    internal abstract void LineIsVisible(bool p0);
}
