/*
 * Bundles geometry bounds, a chainable source, a visibility flag and a size for later layout
 * steps. Metrics and Layout do not store anything themselves; they forward to the source's
 * GetSecond and GetFirst results. The copy constructor keeps another context's source, flag and
 * extent but takes new bounds.
 */
using System.Drawing;

internal sealed class LayoutContext4
{
    readonly GeometryBounds document;
    readonly IChainable source;
    readonly bool isVisible;
    readonly Size extent;

    public LayoutContext4(GeometryBounds oleShape, LayoutContext4 o) : this(oleShape, o.Source(), o.IsVisible(), o.Extent()) {}

    public LayoutContext4(GeometryBounds oleShape, IChainable data, bool adviseSinkAvaliable, Size oleObjectSize)
    {
        document = oleShape;
        source = data;
        isVisible = adviseSinkAvaliable;
        extent = oleObjectSize;
        // Size.IsEmpty is true only when width and height are both zero. In that case the extent
        // falls back to the size from Document().craa(), so a caller can pass Size.Empty to
        // inherit the bounds' size.
        if (Extent().IsEmpty)
        {
            extent = Document().craa().Size;
        }
    }

    public GeometryBounds Document()
    {
        return document;
    }

    public IChainable Source()
    {
        return source;
    }
    public IFontFactory Metrics()
    {
        return Source().GetSecond();
    }
    public ILogSink Layout()
    {
        return Source().GetFirst();
    }
    public bool IsVisible()
    {
        return isVisible;
    }
    public Size Extent()
    {
        return extent;
    }
}
