/*
 * Lays out a list of items as text at a given position, width and tab stops, then draws it into a
 * drawing group and reports its item count, width and height. The constructor splits the items
 * into words and builds the layout once. The other methods only read or draw that layout.
 */
using System.Collections;
internal sealed class ChartHost
{
    private TextLayoutBase layout;

    internal ChartHost(ArrayList items, float left, float top, float width, double[] tabStops, Alignment8 alignment, ReportVisitor visitor)
    {
        // Splits the items in place before the layout context takes the same list.
        TextLayoutBase.SplitWords(items, false);
        LayoutContext context = new LayoutContext();
        context.vcn(alignment);
        context.vcn(new PaletteBuilder().nok());
        context.vcp().bmkn(true);
        context.vcn(items);
        context.vcv(false);
        layout = SeriesFactory.CreateSeriesWithFormat(context, left, top, width, tabStops, visitor, false);
    }

    internal void Draw(DrawingGroup group)
    {
        layout.ApplyFormat(group);
    }

    internal int ItemCount()
    {
        return layout.bina.Count;
    }

    internal float GetWidth()
    {
        return layout.OffsetX;
    }

    internal float GetHeight()
    {
        return layout.OffsetY;
    }
}
