/*
 * Runs shape outlines through a polygon clipper in integer coordinates. Points are multiplied by
 * scale and passed through MathUtil.efpo before becoming long-valued Point2s, and are converted
 * back by dividing by scale. ConvertDocument feeds one shape's polygons to a FlaggedCollection and
 * runs operation 1. Merge feeds two paths with different kinds and runs operation 0, and both
 * methods rebuild path data from the result.
 */
using System.Drawing;

internal sealed class ScaledLayoutConverter : IShapeTransform
{
    private readonly float scale;

    public ScaledLayoutConverter(float scale) : base()
    {
        this.scale = scale;
    }

    public DrawingShape ConvertDocument(DrawingShape shape)
    {
        FlaggedCollection clipper = new FlaggedCollection();
        wkk source = ToPolygons(shape);
        uuw kind = (uuw)0;
        clipper.enzh(source, kind, true);
        wkk result = new wkk();
        clipper.zbh((FormatterSettings)1, result, (ListNode2)2);
        DrawingShape converted = ToShape(result);
        // The result comes back as bare path data, so the source's dbyd and dbyc values are copied
        // onto the new shape when present.
        if (shape.dbyd() != null)
        {
            converted.dbyc(shape.dbyd().byjv());
        }
        if (shape.dbyc() != null)
        {
            converted.dbyc(shape.dbyc().cedw());
        }
        return converted;
    }

    public PathData Merge(PathData first, PathData second)
    {
        FlaggedCollection clipper = new FlaggedCollection();
        wkk firstPolygons = ToPolygons(first);
        // Each path is tagged with its own kind, 1 for the first and 0 for the second, before the
        // clipper runs.
        uuw firstKind = (uuw)1;
        clipper.enzh(firstPolygons, firstKind, true);
        wkk secondPolygons = ToPolygons(second);
        uuw secondKind = (uuw)0;
        clipper.enzh(secondPolygons, secondKind, true);
        wkk result = new wkk();
        clipper.zbh((FormatterSettings)0, result, (ListNode2)2);
        return ToPathData(result);
    }

    private PathData ToPathData(wkk polygons)
    {
        PathFigure figure;
        PathData path = new PathData();
        foreach (xca polygon in polygons)
        {
            // Each output polygon becomes one figure with coph(true) and a single segment holding
            // all its points.
            figure = new PathFigure();
            figure.coph(true);
            PathShape3 segment = new PathShape3();
            figure.copk().Add(segment);
            int j = 0;
            while (j < polygon.dvuu())
            {
                segment.dwdj().dmcq(ToPointF(polygon[j]));
                j++;
            }
            path.aeha().Add(figure);
        }
        return path;
    }

    private DrawingShape ToShape(wkk polygons)
    {
        return (new DrawingShape(ToPathData(polygons)));
    }

    private wkk ToPolygons(DrawingShape shape)
    {
        return ToPolygons(shape.dbye());
    }

    private wkk ToPolygons(PathData path)
    {
        int count;
        wkk polygons = new wkk();
        xca polygon;
        foreach (PathFigure figure in path.aeha())
        {
            // The points of every segment in a figure are counted first so the polygon can be
            // created with that capacity, then flattened into it; segment boundaries are not kept.
            count = 0;
            foreach (PathShape3 segment in figure.copk())
            {
                count += segment.dwdj().dmcv();
            }
            polygon = new xca(count);
            foreach (PathShape3 segment in figure.copk())
            {
                int j = 0;
                while (j < segment.dwdj().dmcv())
                {
                    polygon.dvuq(ToPoint(segment.dwdj()[j]));
                    j++;
                }
            }
            polygons.dvuq(polygon);
        }
        return polygons;
    }

    private Point2 ToPoint(PointF point)
    {
        float x;
        float y;
        float resultX;
        float resultY;
        // A scale of exactly 1 skips the multiplication; otherwise a scale of 100 turns x 1.5 into
        // 150 before efpo.
        if (scale == 1)
        {
            x = point.X;
            resultX = x;
            y = point.Y;
            resultY = y;
        }
        else
        {
            x = point.X * scale;
            resultX = x;
            y = point.Y * scale;
            resultY = y;
        }
        return new Point2((long)MathUtil.efpo(resultX), (long)MathUtil.efpo(resultY));
    }

    private PointF ToPointF(Point2 point)
    {
        PointF pointF;
        if (scale == 1)
        {
            pointF = new PointF((float)point.egbk, (float)point.egbl);
        }
        else
        {
            // Reverses the scaling in ToPoint: with a scale of 100, x 150 becomes 1.5.
            pointF = new PointF(point.egbk / scale, point.egbl / scale);
        }
        return pointF;
    }
}
