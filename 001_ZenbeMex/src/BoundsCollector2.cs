/*
 * Computes the bounding rectangle of a group of shapes by visiting it. MeasureNodes resets the
 * box, and path.aaec(this) then calls VisitShape for each shape, whose bounds are merged into the
 * box. With no shapes the result is RectangleF.Empty.
 */
using System.Drawing;

internal sealed class BoundsCollector2 : INodeVisitor2
{
    private RectangleF _bbox = RectangleF.Empty;
    private readonly BoundsCalculator _geometryAdaptor = new BoundsCalculator();


    internal static RectangleF MeasureBounds(DrawingShape[] paths)
    {
        ShapeGroup list = new ShapeGroup(null);
        list.ahst(paths);
        return MeasureBounds(list);
    }

    internal static RectangleF MeasureBounds(ShapeGroup path)
    {
        BoundsCollector2 instance = new BoundsCollector2();
        return instance.MeasureNodes(path);
    }

    internal RectangleF MeasureNodes(ShapeGroup path)
    {
        _bbox = RectangleF.Empty;
        path.aaec(this);
        return _bbox;
    }

    public override void VisitShape(DrawingShape segment)
    {
        DrawingShape copy = segment.dbyf();
        copy.dbyc((NodeWriter2)null);
        RectangleF segBounds = _geometryAdaptor.dtwu(copy);
        // A union with Empty would stretch the box out to the origin, so the first bounds replace
        // it instead.
        _bbox = _bbox == RectangleF.Empty ? segBounds : RectangleF.Union(_bbox, segBounds);
        base.VisitShape(segment);
    }
}
