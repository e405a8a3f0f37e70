/*
 * Builds a ShapePath of segment codes and points in the shape's coordinate space. Rectangles,
 * round rectangles, ellipses and lines get generated geometry. Other types keep the shape's own
 * segments with the caller's points, except a NonPrimitive shape that has no segments and a
 * non-empty coordinate size, which becomes a flagged rectangle. For ellipses, the bounds set first
 * are replaced by computed ones.
 */
using System.Drawing;
using ZenbeMex.Drawing;

internal static class ShapePathBuilder {
    internal static ShapePath BuildShapePath(ZenbeMex.Drawing.Shape shape, PointF[] points, RectangleF bounds, SizeF coordSize, SizeF size) {
        ShapePath path = new ShapePath(coordSize, size);
        // Bounds are set before the segments so that the ellipse case can overwrite them.
        path.SetBounds(bounds);

        BuildSegments(shape, path, points);
        return path;
    }

    internal static ShapePath BuildShapePath(ZenbeMex.Drawing.Shape shape, PointF[] points, RectangleF bounds) {
        // Takes the coordinate size and the size in points from the shape itself.
        return BuildShapePath(shape, points, bounds, shape.GetCoordSizeF(), shape.SizeInPoints);
    }

    static void BuildSegments(ZenbeMex.Drawing.Shape shape, ShapePath path, PointF[] points) {
        switch (shape.ShapeType) {
            case ShapeType.Rectangle:
                BuildRectangle(shape.GetCoordSize(), path);
                break;
            case ShapeType.RoundRectangle: {
                    Size coordSize = shape.GetCoordSize();
                    int adjust = shape.GetAdjustValue(1);
                    // A first adjust value of zero or less falls back to a plain rectangle.
                    if (adjust <= 0) {
                        BuildRectangle(shape.GetCoordSize(), path);
                        break;
                    }

                    BuildRoundRectangle(adjust, coordSize, path);
                    break;
                }
            case ShapeType.Ellipse:
                path.SetBounds(BuildEllipse(shape.GetCoordSize(), path));
                break;
            case ShapeType.Line:
                BuildLine(shape.GetCoordSize(), path, points);
                break;
            default: {
                    // With an empty coordinate size this falls through to the default copy, which
                    // stores whatever GetSegments returned, here null.
                    if (shape.ShapeType == ShapeType.NonPrimitive && shape.GetSegments() == null) {
                        if (!shape.GetCoordSizeF().IsEmpty) {
                            BuildRectangle(shape.GetCoordSize(), path);
                            path.SetFlag(true);
                            break;
                        }
                    }

                    path.SetSegments(shape.GetSegments());
                    path.SetPoints(points);
                    break;
                }
        }
    }

    static void BuildRectangle(Size size, ShapePath path) {
        // The four corners are (0,0), (w,0), (w,h) and (0,h): the MoveTo takes the first, the
        // LineTo with count 3 takes the other three, and then Close follows.
        path.SetSegments(new ShortIndex[3]);
        path.GetSegments()[0] = new ShortIndex(Code.MoveTo, 0);
        path.GetSegments()[1] = new ShortIndex(Code.LineTo, 3);
        path.SetPoints(new PointF[4]);
        path.GetPoints()[0] = new PointF();
        path.GetPoints()[1] = new PointF(size.Width, 0);
        path.GetPoints()[2] = new PointF(size.Width, size.Height);
        path.GetPoints()[3] = new PointF(0, size.Height);
        path.GetSegments()[2] = new ShortIndex(Code.Close, 0);
    }

    static void BuildLine(Size size, ShapePath path, PointF[] points) {
        path.SetSegments(new ShortIndex[2]);
        path.GetSegments()[0] = new ShortIndex(Code.MoveTo, 0);
        path.GetSegments()[1] = new ShortIndex(Code.LineTo, 1);

        // Caller points are used only when there are at least two; otherwise the line runs from
        // the default (0,0) to (w,h).
        if (points != null && points.Length > 1) {
            path.SetPoints(points);
        } else {
            path.SetPoints(new PointF[2]);
            path.GetPoints()[1] = new PointF(size.Width, size.Height);
        }
    }

    static RectangleF BuildEllipse(Size size, ShapePath path) {
        path.SetSegments(new ShortIndex[2]);
        // One AngleEllipseTo with count 3 and a Close; the first two points are both (w/2, h/2),
        // and the third holds a start of 0 and a sweep of −23592960, a full turn.
        path.GetSegments()[0] = new ShortIndex(Code.AngleEllipseTo, 3);

        path.SetPoints(new PointF[3]);
        float halfWidth = size.Width * 0.5f;
        float halfHeight = size.Height * 0.5f;
        path.GetPoints()[0] = new PointF(halfWidth, halfHeight);
        path.GetPoints()[1] = new PointF(halfWidth, halfHeight);
        path.GetPoints()[2] = new PointF(0, -360 * 65536);  // From and sweep angles are defined in 65536ths of a degree

        path.GetSegments()[1] = new ShortIndex(Code.Close, 0);

        return GetEllipseBounds(size);
    }

    static RectangleF GetEllipseBounds(Size size) {
        // Intersects the ellipse with the line of slope h/w through its centre, using x² = a²b² /
        // (b² + a²·r²), and returns the box between the two hits. For 200 × 100: r = 0.5, a = 100,
        // b = 50, x ≈ 70.71 and y ≈ 35.36, which gives a top-left of (29.29, 14.64) and a size of
        // 141.42 × 70.71. A zero width makes the ratio infinite, or NaN when the height is also
        // zero.
        float ratio = (float)size.Height / size.Width;
        float halfWidth = size.Width * 0.5f;
        float halfHeight = size.Height * 0.5f;

        float offsetX;

        float halfHeightSquared = halfHeight * halfHeight;
        float halfWidthSquared = halfWidth * halfWidth;
        offsetX = (float)System.Math.Sqrt((halfWidthSquared * halfHeightSquared) / (halfHeightSquared + halfWidthSquared * ratio * ratio));

        float rightX = offsetX;
        float rightY = ratio * rightX;

        float leftX = -offsetX;
        float leftY = ratio * leftX;

        PointF topLeft = new PointF(leftX + halfWidth, leftY + halfHeight);

        SizeF boundsSize;
        PointF bottomRight = new PointF(rightX + halfWidth, rightY + halfHeight);
        boundsSize = new SizeF(bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);

        return new RectangleF(topLeft, boundsSize);
    }

    static void BuildRoundRectangle(int adjust, Size size, ShapePath path) {
        SizeF pathSize = path.GetSize();

        int radiusY, radiusX;
        // When the path is wider than it is tall, radiusY takes adjust and radiusX is scaled by
        // height/width and truncated to int; otherwise the roles swap. For example, a 200 × 100
        // path with adjust 20 gives radiusY 20 and radiusX 10.
        if (pathSize.Width > pathSize.Height) {
            radiusY = adjust;
            radiusX = (int)(pathSize.Height / pathSize.Width * adjust);
        } else {
            radiusX = adjust;
            radiusY = (int)(pathSize.Width / pathSize.Height * adjust);
        }

        // Eight points sit at the ends of the straight edges and are joined by LineTo segments
        // whose Bezier flags round the corners, followed by Close and EndOfPath.
        path.SetSegments(new ShortIndex[10]);
        path.SetPoints(new PointF[8]);

        path.GetSegments()[0] = new ShortIndex(Code.MoveTo, 0);
        path.GetPoints()[0] = new PointF(0, radiusY);

        path.GetSegments()[1] = new ShortIndex(Code.LineTo | Code.BezierToPoint2, 1);
        path.GetPoints()[1] = new PointF(radiusX, 0);

        path.GetSegments()[2] = new ShortIndex(Code.LineTo, 1);
        path.GetPoints()[2] = new PointF(size.Width - radiusX, 0);

        path.GetSegments()[3] = new ShortIndex(Code.LineTo | Code.BezierToPoint3, 1);
        path.GetPoints()[3] = new PointF(size.Width, radiusY);

        path.GetSegments()[4] = new ShortIndex(Code.LineTo, 1);
        path.GetPoints()[4] = new PointF(size.Width, size.Height - radiusY);

        path.GetSegments()[5] = new ShortIndex(Code.LineTo | Code.BezierToPoint2, 1);
        path.GetPoints()[5] = new PointF(size.Width - radiusX, size.Height);

        path.GetSegments()[6] = new ShortIndex(Code.LineTo, 1);
        path.GetPoints()[6] = new PointF(radiusX, size.Height);

        path.GetSegments()[7] = new ShortIndex(Code.LineTo | Code.BezierToPoint3, 1);
        path.GetPoints()[7] = new PointF(0, size.Height - radiusY);

        path.GetSegments()[8] = new ShortIndex(Code.Close, 1);
        path.GetSegments()[9] = new ShortIndex(Code.EndOfPath, 0);
    }
}
