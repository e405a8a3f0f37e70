/*
 * Holds the text styling of a chart element whose owner, kept in the inherited bsvs field, is a
 * chart panel, a grid context or something else that defers to the chart area. Font, color and
 * pattern fall back to that owner's defaults until they are set explicitly. The resolved font and
 * pattern are cached on first use, while the automatic color is looked up again on every call. A
 * list of named text styles can be filled from another collection using this element's current
 * styling.
 */
using System.Diagnostics;
using System.Drawing;

internal sealed class ChartElement2 : Cell5
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private ChartArea chartArea;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool suppressed;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Series anchor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private PositionedElement border;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FontSpec pattern;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool autoColor = true;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ItemList6 items = new ItemList6();

    internal ChartElement2(ChartArea chartArea, object owner, int index)
    {
        this.chartArea = chartArea;
        bsvs = owner;
        bsvx = index;
        bsvt = false;
        autoColor = true;
        bsvw = new CellStyleData();
    }

    internal ChartArea GetOwner()
    {
        return chartArea;
    }

    public override Font GetFont()
    {
        Font font = ResolveFont();
        // When bswd() reports yez or yey, a scaled copy is returned at 70% of the size, so a 10 pt
        // font comes back as 7 pt. The cached font keeps its own size.
        if (bswd().yez() || bswd().yey())
        {
            return new Font(font.FontFamily, 0.7f * font.Size, font.Style);
        }
        return font;
    }

    public override void SetFont(Font font)
    {
        bsvr = font;
    }

    public Font ResolveFont()
    {
        // The font is resolved from the owner on first use and cached in bsvr. Later calls return
        // the cached font until SetFont replaces it.
        if (bsvr == null)
        {
            if (bsvs is ChartPanel)
            {
                bsvr = ((ChartPanel)bsvs).apxo().akvw();
            }
            else if (bsvs is GridContext)
            {
                bsvr = ((GridContext)bsvs).zud();
            }
            else
            {
                // Any owner that is not a chart panel or grid context, null included, takes a copy
                // made from the chart area's font.
                bsvr = ExportHelper.CloneFontWithName(chartArea.adek());
            }
        }
        return bsvr;
    }

    public override Color GetColor()
    {
        // After SetColor the stored color always wins. Otherwise the owner's default is fetched on
        // each call.
        if (!autoColor)
        {
            return bsvv;
        }
        if (bsvs is ChartPanel)
        {
            return ((ChartPanel)bsvs).apxo().akvx();
        }
        if (bsvs is GridContext)
        {
            return ((GridContext)bsvs).zue();
        }
        return chartArea.adel();
    }

    public override void SetColor(Color color)
    {
        autoColor = false;
        bsvv = color;
    }

    public ITextStyleCollection GetItems()
    {
        return items;
    }

    public void ApplyEntries(ITextStyleCollection styles)
    {
        for (int i = 0; i < styles.Count; i++)
        {
            ITextStyle style = styles[i];
            // Only the name of each source style is used. Each new entry gets this element's
            // current font, color and bswd() value, automatic range mode and 0.
            items.CreateStyle(style.GetName(), GetFont(), GetColor(), bswd(), RangeMode.Auto, 0d);
        }
    }

    public bool IsVisible()
    {
        return !ExportHelper.IsEmptyRectangle(bsvy);
    }

    public void SetSuppressed(bool value)
    {
        suppressed = value;
    }

    internal bool HasItems()
    {
        return items.Count > 0;
    }

    internal Series GetAnchor()
    {
        return anchor;
    }

    internal void SetAnchor(Series series)
    {
        anchor = series;
    }

    internal PositionedElement GetBorder()
    {
        return border;
    }

    internal void SetBorder(PositionedElement element)
    {
        border = element;
    }

    public override FontSpec GetPattern()
    {
        // A default pattern can come only from a chart panel owner. For any other owner the
        // pattern stays null until SetPattern is called.
        if (pattern == null && bsvs is ChartPanel)
        {
            pattern = ((ChartPanel)bsvs).apxo().bebn();
        }
        return pattern;
    }

    public override void SetPattern(FontSpec value)
    {
        pattern = value;
    }

    internal void ResetState()
    {
        // The stored color is converted to grayscale. When an anchor series is set, bcgm and aede
        // are also called on its kmz() and kmt() results.
        bsvv = ChartGeometry.ToGrayscale(bsvv);
        items.bmaq();
        if (anchor != null)
        {
            anchor.kmz().bcgm();
            anchor.kmt().aede();
        }
    }
}
