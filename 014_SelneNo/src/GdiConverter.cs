/*
 * Converts the library's colors, fonts, fill modes, graphics paths and regions into ArgbColor,
 * FontSpec, ClosedShape and CompositeShape objects. ToGdiPath walks every figure of a path and
 * sends each shape with segments to a private From* builder chosen by its runtime type, adding the
 * returned ClosedShape as a child of one CompositeShape. ToGdiRegion replays a region's recorded
 * actions: the first action seeds the shape, and each later action goes through ApplyRegionAction,
 * which can call back into ToGdiPath and into ToGdiRegion for nested regions. All members are
 * static and keep no state between calls.
 */
using SelneNo;

using SelneNo.Extensions;
using SelneNo.Shapes;
using SelneNo.ShapeSegments;
using System;

using Fill = System.Drawing.Drawing2D.FillMode;

internal static class GdiConverter
{
    /// <summary>
    /// Converts a color to an ARGB color.
    /// </summary>
    public static ArgbColor ToGdiColor(Color color)
    {
        // The color crosses over as the packed integer from ToArgb, so the ArgbColor receives all
        // four channels in one value.
        return new ArgbColor(color.ToArgb());
    }

    /// <summary>
    /// Converts colors to ARGB colors.
    /// </summary>
    public static ArgbColor[] ToGdiColors(Color[] colors)
    {
        // The result array has the same length and order as the input, so index i of the output
        // always corresponds to colors[i]; an empty input gives an empty array.
        int length = colors.Length;
        ArgbColor[] results = new ArgbColor[length];
        for (int i = 0; i < length; i++)
        {
            results[i] = new ArgbColor(colors[i].ToArgb());
        }

        return results;
    }

    /// <summary>
    /// Converts a font to a font specification.
    /// </summary>
    public static FontSpec ToGdiFont(Font font)
    {
        // The font is not copied; a new FontSpec is requested from the default registry by name,
        // size and style. The style is cast to System.Drawing.FontStyle, which relies on the two
        // enums having the same numeric values.
        return FontRegistry2.GetDefaultInstance().CreateFont(font.Name, font.Size, (System.Drawing.FontStyle)font.Style);
    }

    /// <summary>
    /// Converts a fill mode to System.Drawing.Drawing2D.FillMode.
    /// </summary>
    public static Fill ToGdiFillMode(FillMode fillMode)
    {
        // A plain enum cast: the result is correct only while both fill mode enums keep identical
        // underlying values.
        Fill result = (Fill)fillMode;
        return result;
    }

    /// <summary>
    /// Converts a graphics path to a composite shape.
    /// </summary>
    public static CompositeShape ToGdiPath(GraphicsPath path)
    {
        // A null path maps to a null shape rather than an empty one; ToGdiRegion relies on this
        // and substitutes an empty CompositeShape.
        if (path == null)
        {
            return null;
        }

        CompositeShape result = new CompositeShape();
        // The try block guards the partly built result: if any conversion throws, the composite is
        // disposed before the exception is rethrown, so a caller never receives a half-filled
        // shape.
        try
        {
            result.SetFillMode(path.FillMode);
            Figure[] figures = path.Figures;
            foreach (Figure figure in figures)
            {
                Shape[] shapes = figure.Shapes;
                foreach (Shape shape in shapes)
                {
                    // Shapes without segments add nothing and are skipped, so an empty figure
                    // produces no child.
                    if (!shape.HasSegments)
                    {
                        continue;
                    }

                    // The first matching case wins, and a shape of a type not listed here is
                    // dropped without an error.
                    switch (shape)
                    {
                        case CurveShape curveShape:
                            result.AddChild(FromCurve(curveShape));
                            break;
                        case BezierShape bezierShape:
                            result.AddChild(FromBezier(bezierShape));
                            break;
                        case PolygonShape polygonShape:
                            result.AddChild(FromPolygon(polygonShape));
                            break;
                        case TextShape textShape:
                            result.AddChild(FromText(textShape));
                            break;
                        case ArcShape arcShape:
                            result.AddChild(FromArc(arcShape));
                            break;
                        case PieShape pieShape:
                            result.AddChild(FromPie(pieShape));
                            break;
                        case EllipseShape ellipseShape:
                            result.AddChild(FromEllipse(ellipseShape));
                            break;
                        case RectangleShape rectangleShape:
                            result.AddChild(FromRectangleShape(rectangleShape));
                            break;
                    }
                }
            }
        }
        catch
        {
            result.Dispose();
            throw;
        }

        return result;
    }

    private static ClosedShape FromRectangleShape(RectangleShape shape)
    {
        // Bounds pass through GeometryConverter2.ToDrawing so the rectangle is in the coordinate
        // types that ClosedShape expects.
        return ClosedShape.FromRectangle(GeometryConverter2.ToDrawing(shape.Bounds));
    }

    private static ClosedShape FromEllipse(EllipseShape shape)
    {
        ClosedShape result = new ClosedShape();
        // An ArcGeometry built from bounds alone, with no angles, is used for the full ellipse.
        ArcGeometry ellipse = new ArcGeometry(GeometryConverter2.ToDrawing(shape.Bounds));
        result.AddSegments(ellipse);
        return result;
    }

    private static ClosedShape FromPie(PieShape shape)
    {
        return CreatePieShape(shape.Bounds, shape.StartAngle, shape.SweepAngle);
    }

    private static ClosedShape FromArc(ArcShape shape)
    {
        ClosedShape result = new ClosedShape();
        // Unlike the ellipse, the arc takes the start and sweep angles, and its open or closed
        // state is copied from the source shape afterward.
        ArcGeometry arc = new ArcGeometry(GeometryConverter2.ToDrawing(shape.Bounds), shape.StartAngle, shape.SweepAngle);
        result.AddSegments(arc);
        result.SetIsClosed(shape.IsClosed);
        return result;
    }

    private static ClosedShape FromText(TextShape shape)
    {
        // The text keeps its font through ToGdiFont, its left-top anchor and its rectangle size;
        // the width and height are narrowed to float before conversion.
        TextShape2 text = new TextShape2(ToGdiFont(shape.Font), new ArgbColor(0, 0, 0), new ArgbColor(0, 0, 0),
            GeometryConverter2.ToDrawing(shape.LeftTop), shape.Text,
            GeometryConverter2.ToDrawing(new SizeF((float)shape.RectangleWidth, (float)shape.RectangleHeight)), 0f);
        ClosedShape result = new ClosedShape();
        result.AddChild(text);
        return result;
    }

    private static ClosedShape FromPolygon(PolygonShape shape)
    {
        System.Drawing.PointF[] points = shape.Points.ToGdiPoints();
        // The open or closed flag is passed straight through, so a polyline stays open.
        return ClosedShape.FromPoints(points, shape.IsClosed);
    }

    private static ClosedShape FromBezier(BezierShape shape)
    {
        ClosedShape result = new ClosedShape();
        ShapeSegment[] segments = shape.Segments;
        foreach (ShapeSegment segment in segments)
        {
            // Bezier segments become cubic curves with both control points; every other segment
            // type is reduced to a straight line between its start and end points.
            if (segment is BezierSegment bezierSegment)
            {
                result.AddChild(
                    new BezierCurve2(bezierSegment.StartPoint.ToGdiPoint(),
                        bezierSegment.FirstControlPoint.ToGdiPoint(), bezierSegment.SecondControlPoint.ToGdiPoint(),
                        bezierSegment.EndPoint.ToGdiPoint()));
            }
            else
            {
                result.AddLine(segment.StartPoint.ToGdiPoint(), segment.EndPoint.ToGdiPoint());
            }
        }

        return result;
    }

    private static ClosedShape FromCurve(CurveShape shape)
    {
        // The curve's points are treated as Bezier control points in sequence, and the closed flag
        // is applied after the shape is built.
        ClosedShape result = ClosedShape.FromBezierPoints(shape.Points.ToGdiPoints());
        result.SetIsClosed(shape.IsClosed);
        return result;
    }

    /// <summary>
    /// Creates a closed pie shape from the arc bounds and angles.
    /// </summary>
    public static ClosedShape CreatePieShape(RectangleF bounds, double startAngle, double sweepAngle)
    {
        System.Drawing.RectangleF rectangle = GeometryConverter2.ToDrawing(bounds);
        ClosedShape result = new ClosedShape();
        // The center of the bounds is where the pie's straight edge meets: bounds (10, 20, 100,
        // 50) give the center (60, 45).
        float centerX = rectangle.X + rectangle.Width / 2f;
        float centerY = rectangle.Y + rectangle.Height / 2f;
        result.AddSegments(new ArcGeometry(rectangle, startAngle, sweepAngle));
        PointF arcStart;
        // If the arc produced no children, the closing line starts from PointF.Empty; otherwise
        // the first child is cast to BezierCurve2, which throws if the arc's first child has any
        // other type.
        if (result.ChildCount() <= 0)
        {
            arcStart = PointF.Empty;
        }
        else
        {
            BezierCurve3 curve = ((BezierCurve2)result[0]).Curve;
            arcStart = GeometryConverter2.FromDrawing(curve.StartPoint);
        }

        // A line from the center to the arc's start point, and then closing the shape, gives the
        // wedge: the arc edge, the radius back to the center, and the implicit closing edge.
        result.AddLine(GeometryConverter2.ToDrawing(new PointF(centerX, centerY)), GeometryConverter2.ToDrawing(arcStart));
        result.SetIsClosed(true);
        return result;
    }

    /// <summary>
    /// Converts a region to a composite shape.
    /// </summary>
    public static CompositeShape ToGdiRegion(Region region, bool throwOnUnsupported)
    {
        if (region == null)
        {
            return null;
        }

        // Only the first action can seed the shape, and only when it is a path or a rectangle; any
        // other first action leaves result null and it is replaced by an empty shape below.
        PdfAction[] actions = region.GetActions();
        CompositeShape result = null;
        if (actions.Length != 0)
        {
            if (actions[0].ActionType == RegionOperation.CreateFromPath)
            {
                result = ToGdiPath((GraphicsPath)actions[0].ActionData);
            }
            else if (actions[0].ActionType == RegionOperation.CreateFromRectangle)
            {
                result = CompositeShape.FromRectangle(GeometryConverter2.ToDrawing((RectangleF)actions[0].ActionData));
            }
        }

        if (result == null)
        {
            result = new CompositeShape();
        }

        // Replay starts at index 1 because index 0 has already been used as the seed; the shape
        // returned by each action becomes the input of the next.
        for (int i = 1; i < actions.Length; i++)
        {
            result = ApplyRegionAction(actions[i], result, throwOnUnsupported);
        }

        return result;
    }

    /// <summary>
    /// Applies a region action to a composite shape.
    /// </summary>
    public static CompositeShape ApplyRegionAction(PdfAction action, CompositeShape path, bool throwOnUnsupported)
    {
        // Text stays null for every supported action and receives the operation's name for the
        // unsupported boolean operations, which is then used in the exception message.
        string text = null;
        switch (action.ActionType)
        {
            case RegionOperation.ComplementPath:
            case RegionOperation.ComplementRegion:
            case RegionOperation.ComplementVsOtherRegion:
            case RegionOperation.ExcludeOtherRegion:
            case RegionOperation.ExcludePath:
            case RegionOperation.ExcludeRegion:
            case RegionOperation.IntersectPath:
            case RegionOperation.IntersectRegion:
            case RegionOperation.IntersectVsOtherRegion:
            case RegionOperation.XorPath:
            case RegionOperation.XorRegion:
            case RegionOperation.XorVsOtherRegion:
                // Complement, exclude, intersect and xor are not applied: with throwOnUnsupported
                // false the path is returned unchanged.
                text = action.ActionType.ToString();
                break;
            case RegionOperation.MakeEmpty:
                path = new CompositeShape();
                break;
            case RegionOperation.MakeInfinite:
                // A null path stands for the infinite region; transform and union actions skip it,
                // so it stays null until a MakeEmpty or a Create action replaces it.
                path = null;
                break;
            case RegionOperation.TransformRegion:
                Matrix matrix = (Matrix)action.ActionData;
                if (path != null)
                {
                    // The matrix is converted through ImagingConverter and set as the shape's
                    // render transform; no coordinates are changed here.
                    path.SetRenderTransform(ImagingConverter.ToSystemMatrix(matrix));
                }
                break;
            case RegionOperation.UnionPath:
                GraphicsPath graphicsPath = (GraphicsPath)action.ActionData;
                if (path != null)
                {
                    AppendChildren(path, ToGdiPath(graphicsPath));
                }
                break;
            case RegionOperation.UnionRegion:
                RectangleF rectangle = (RectangleF)action.ActionData;
                if (path != null)
                {
                    path.AddChild(ClosedShape.FromRectangle(rectangle.ToGdiRectangle()));
                }
                break;
            case RegionOperation.UnionVsOtherRegion:
                // The nested region is converted with throwOnUnsupported false, so unsupported
                // operations inside it are ignored even when the outer call would throw.
                CompositeShape other = ToGdiRegion((Region)action.ActionData, false);
                if (path != null)
                {
                    AppendChildren(path, other);
                }
                break;
            case RegionOperation.CreateFromPath:
                path = ToGdiPath((GraphicsPath)action.ActionData);
                break;
            case RegionOperation.CreateFromRectangle:
                path = CompositeShape.FromRectangle(GeometryConverter2.ToDrawing((RectangleF)action.ActionData));
                break;
        }

        // The check runs after the switch, so when it throws, the path has not been changed by the
        // unsupported action.
        if (text != null & throwOnUnsupported)
        {
            throw new NotSupportedException("Region has region operation " + text + ".");
        }

        return path;
    }

    private static void AppendChildren(CompositeShape target, CompositeShape source)
    {
        // Only the children of source are added to target; the source composite itself is not
        // added.
        int count = source.ChildCount();
        for (int i = 0; i < count; i++)
        {
            target.AddChild(source[i]);
        }
    }
}
