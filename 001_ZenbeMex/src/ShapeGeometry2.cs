/*
 * Builds the drawing path for a shape. CreateGeometry makes a pey from the image and shape sizes,
 * stores the given bounds, and lets BuildPath fill its segment and point arrays according to
 * ShapeType. Rectangles, rounded rectangles, ellipses and lines get point layouts computed from
 * shape.feqi(), with coordinates starting at the origin. Every other type takes its path data from
 * shape.fegw() and the caller's points. Each builder assigns new PathSegment3 and PointF arrays
 * through disn and fills them through disn() and diso().
 */
#pragma warning disable SA1121
#pragma warning disable SA1131
#pragma warning disable SA1401
#pragma warning disable SA1649
using ZenbeMex.Drawing;
using System;
using System.Drawing;

internal static class ShapeGeometry2
{
    /// <summary>
    ///     Retrieves path information of the specified shape type.
    /// </summary>
    internal static pey CreateGeometry(Shape shape, PointF[] points, RectangleF bounds, SizeF imageSize,
                                       SizeF shapeSize)
    {
        pey polygon = new pey(imageSize, shapeSize);
        polygon.disn(bounds);
        BuildPath(shape, polygon, points);
        return polygon;
    }

    internal static pey CreateGeometryFromShape(Shape shape, PointF[] points, RectangleF bounds)
    {
        return CreateGeometry(shape, points, bounds, shape.feot(), shape.SizeInPoints);
    }

    private static void BuildPath(Shape shape, pey polygon, PointF[] points)
    {
        switch (shape.ShapeType)
        {
            case ShapeType.Rectangle:
                BuildRectangle(shape.feqi(), polygon);
                break;

            case ShapeType.RoundRectangle:
                Size size = shape.feqi();
                int adjustment = shape.fefk(1);
                // A zero or negative adjustment falls back to a plain rectangle.
                if (adjustment > 0)
                    BuildRoundRectangle(adjustment, size, polygon);
                else
                    BuildRectangle(shape.feqi(), polygon);

                break;

            case ShapeType.Ellipse:
                // The rectangle from BuildEllipse replaces the bounds stored in CreateGeometry,
                // passed through the same disn overload.
                polygon.disn(BuildEllipse(shape.feqi(), polygon));
                break;

            case ShapeType.Line:
                BuildLine(shape.feqi(), polygon, points);
                break;

            default:
                // A non-primitive shape with no fegw() data but a non-empty feot() size is drawn
                // as its bounding rectangle, with the bool flag set; every other type copies
                // fegw() and the caller's points unchanged.
                if (shape.ShapeType == ShapeType.NonPrimitive &&
                    (shape.fegw() == null && !shape.feot().IsEmpty))
                {
                    BuildRectangle(shape.feqi(), polygon);
                    polygon.disn(true);
                    break;
                }

                polygon.disn(shape.fegw());
                polygon.disn(points);
                break;
        }
    }

    private static void BuildRectangle(Size size, pey polygon)
    {
        polygon.disn(new PathSegment3[3]);
        // MoveTo with 0 and LineTo with 3 cover the four corners (0,0), (W,0), (W,H) and (0,H) in
        // that order, and Close joins the last corner to the first.
        polygon.disn()[0] = new PathSegment3(PathCommand.MoveTo, 0);
        polygon.disn()[1] = new PathSegment3(PathCommand.LineTo, 3);
        polygon.disn(new PointF[4]
        {
            PointF.Empty,
            PointF.Empty,
            PointF.Empty,
            PointF.Empty
        });
        polygon.diso()[0] = default(PointF);
        polygon.diso()[1] = new PointF(size.Width, 0.0f);
        polygon.diso()[2] = new PointF(size.Width, size.Height);
        polygon.diso()[3] = new PointF(0.0f, size.Height);
        polygon.disn()[2] = new PathSegment3(PathCommand.Close, 0);
    }

    private static void BuildLine(Size size, pey polygon, PointF[] points)
    {
        polygon.disn(new PathSegment3[2]);
        polygon.disn()[0] = new PathSegment3(PathCommand.MoveTo, 0);
        polygon.disn()[1] = new PathSegment3(PathCommand.LineTo, 1);
        // The caller's points are used only when at least two are given; otherwise the line runs
        // from the origin to (Width, Height).
        if (points != null && points.Length > 1)
        {
            polygon.disn(points);
        }
        else
        {
            polygon.disn(new PointF[2]
            {
                PointF.Empty,
                PointF.Empty
            });
            polygon.diso()[1] = new PointF(size.Width, size.Height);
        }
    }

    private static RectangleF BuildEllipse(Size size, pey polygon)
    {
        polygon.disn(new PathSegment3[2]);
        polygon.disn()[0] = new PathSegment3(PathCommand.AngleEllipse, 3);
        polygon.disn(new PointF[3]
        {
            PointF.Empty,
            PointF.Empty,
            PointF.Empty
        });
        float halfWidth = size.Width * 0.5f;
        float halfHeight = size.Height * 0.5f;
        polygon.diso()[0] = new PointF(halfWidth, halfHeight);
        polygon.diso()[1] = new PointF(halfWidth, halfHeight);
        polygon.diso()[2] = new PointF(0.0f, -2.359296E+07f);
        polygon.disn()[1] = new PathSegment3(PathCommand.Close, 0);
        return GetEllipseBounds(size);
    }

    private static RectangleF GetEllipseBounds(Size size)
    {
        // Returns the rectangle whose corners lie on the ellipse along its diagonals; with k = H/W
        // the formula reduces to (W/2)/√2 and (H/2)/√2. For 200 x 100 that gives 70.71 and 35.36,
        // so the location is (29.29, 14.64) and the size is (141.42, 70.71). A zero width raises
        // no exception but yields NaN fields.
        float aspectRatio = (float) size.Height / size.Width;
        float halfWidth = size.Width * 0.5f;
        float halfHeight = size.Height * 0.5f;
        float width;
        float height;
        width = (float) Math.Sqrt(halfWidth * halfWidth * (halfHeight * halfHeight)
                                  / (halfHeight * halfHeight + aspectRatio * aspectRatio * (halfWidth * halfWidth)));
        float negativeWidth;
        negativeWidth = -width;
        height = aspectRatio * width;
        float negativeHeight = aspectRatio * negativeWidth;
        PointF location = new PointF(negativeWidth + halfWidth, negativeHeight + halfHeight);
        SizeF sizeF;
        PointF pointF = new PointF(width + halfWidth, height + halfHeight);
        sizeF = new SizeF(pointF.X - location.X, pointF.Y - location.Y);
        return new RectangleF(location, sizeF);
    }

    /// <summary>
    ///     Calculates roundrect.
    /// </summary>
    /// <param name="adjvalSum">Sum of adjustment values x, y.</param>
    /// <param name="size">Size of shape.</param>
    /// <param name="polygon">Geometry of shape.</param>
    private static void BuildRoundRectangle(int adjvalSum, Size size, pey polygon)
    {
        SizeF sizeF = polygon.diss();
        int width;
        int height;
        // The corner extent across the longer side of diss() is adjvalSum, and the other extent is
        // scaled by the side ratio and truncated: for 200 x 100 and 40, height is 40 and width is
        // (int)(0.5 * 40) = 20. The corner positions use size, not diss().
        if (sizeF.Width > (double) sizeF.Height)
        {
            height = adjvalSum;
            width = (int) (sizeF.Height / sizeF.Width * adjvalSum);
        }
        else
        {
            width = adjvalSum;
            height = (int) (sizeF.Width / sizeF.Height * adjvalSum);
        }

        polygon.disn(new PathSegment3[10]);
        polygon.disn(new PointF[8]
        {
            PointF.Empty,
            PointF.Empty,
            PointF.Empty,
            PointF.Empty,
            PointF.Empty,
            PointF.Empty,
            PointF.Empty,
            PointF.Empty
        });
        // Starting at (0, height), the eight points trace the top, right, bottom and left edges,
        // with an elliptical quadrant at each corner alternating Y and X; Close joins back to the
        // start, and End takes no points.
        polygon.disn()[0] = new PathSegment3(PathCommand.MoveTo, 0);
        polygon.diso()[0] = new PointF(0.0f, height);
        polygon.disn()[1] = new PathSegment3(PathCommand.EllipticalQuadrantY, 1);
        polygon.diso()[1] = new PointF(width, 0.0f);
        polygon.disn()[2] = new PathSegment3(PathCommand.LineTo, 1);
        polygon.diso()[2] = new PointF(size.Width - width, 0.0f);
        polygon.disn()[3] = new PathSegment3(PathCommand.EllipticalQuadrantX, 1);
        polygon.diso()[3] = new PointF(size.Width, height);
        polygon.disn()[4] = new PathSegment3(PathCommand.LineTo, 1);
        polygon.diso()[4] = new PointF(size.Width, size.Height - height);
        polygon.disn()[5] = new PathSegment3(PathCommand.EllipticalQuadrantY, 1);
        polygon.diso()[5] = new PointF(size.Width - width, size.Height);
        polygon.disn()[6] = new PathSegment3(PathCommand.LineTo, 1);
        polygon.diso()[6] = new PointF(width, size.Height);
        polygon.disn()[7] = new PathSegment3(PathCommand.EllipticalQuadrantX, 1);
        polygon.diso()[7] = new PointF(0.0f, size.Height - height);
        polygon.disn()[8] = new PathSegment3(PathCommand.Close, 1);
        polygon.disn()[9] = new PathSegment3(PathCommand.End, 0);
    }
}
