/*
 * Adds leader lines that join chart data labels to their points. PlaceLabel sends pie, exploded
 * pie, 3D pie and doughnut kinds down a radial path, which anchors at the middle of the slice arc
 * and can skip the line; all other kinds anchor at the context's anchor point. Both paths build a
 * polyline of candidate points, trying a horizontal run beside the label first and a drop to the
 * label's top or bottom edge second. DrawLeaderLine then formats the polyline and adds it to the
 * series data labels part group.
 */
using System.Drawing;

internal static class LabelPlacement2
{
    internal static void PlaceLabel(PointContext context)
    {
        OpaqueKind kind = context.GetKind();
        switch (kind)
        {
            case OpaqueKind.Pie:
            case OpaqueKind.PieExploded:
            case OpaqueKind.Pie3D:
            case OpaqueKind.Doughnut:
                PlaceRadialLabel(context);
                break;
            default:
                PlaceDefaultLabel(context);
                break;
        }
    }

    private static void PlaceDefaultLabel(PointContext context)
    {
        PointF[] points = GetCandidatePoints(context.GetAnchorPoint(), context);
        DrawLeaderLine(context, points);
    }

    private static void PlaceRadialLabel(PointContext context)
    {
        PointF anchor = GetArcMidPoint(context);
        PointF[] points = GetCandidatePoints(anchor, context);
        // A label inside the slice gets no line when one of its shrunken corners lies in the
        // slice, or when the anchor is within one font size of the label box. A label outside gets
        // no line when the bend angle is over 90 degrees.
        if (context.IsInside())
        {
            float fontSize = context.GetChartArea().GetTextProperties().FontSize;
            if (IsInsideSlice(context) || IsNearLabel(context.GetLabelBounds(), fontSize, anchor))
                return;
        }
        else if (IsAngleTooWide(context, anchor, points))
            return;
        DrawLeaderLine(context, points);
    }

    private static bool IsAngleTooWide(PointContext context, PointF anchor, PointF[] points)
    {
        // The angle is taken at the anchor toward points[1], the first point after the anchor.
        // Both point builders return at least two points, so this index exists.
        return GeometryHelper3.GetAngle(new ArcGeometry(context.GetPlotBounds(), 0d, context.GetSweepAngle()), anchor, points[1]) > 90d;
    }

    internal static PointF[] GetCandidatePoints(PointF anchor, PointContext context)
    {
        PointF[] points = GetHorizontalPoints(anchor, context);
        if (points != null)
            return points;
        return GetVerticalPoints(anchor, context);
    }

    private static PointF[] GetHorizontalPoints(PointF anchor, PointContext context)
    {
        // The y of the horizontal run is the label top plus an offset, and GetVerticalOffset turns
        // that into the label's middle in most cases.
        float offset = GetLabelOffset(context);
        float verticalOffset = GetVerticalOffset(context, offset);
        float y = context.GetLabelBounds().Top + verticalOffset;
        float halfFontSize = context.GetChartArea().GetTextProperties().FontSize / 2f;
        // Both side candidates sit half a font size outside the label. With font size 10, Left 100
        // and Right 160, they fall at x 95 and x 165.
        PointF left = new PointF(context.GetLabelBounds().Left - halfFontSize, y);
        PointF right = new PointF(context.GetLabelBounds().Right + halfFontSize, y);
        PointF closest = GeometryHelper3.GetClosestPoint(anchor, left, right);
        // The step sign makes point1 lie further out and point2 lie back at the label edge. If x
        // 95 is closer, point1 is at 90 and point2 is at 100.
        float step = closest == left ? -halfFontSize : halfFontSize;
        PointF point1 = new PointF(closest.X + step, y);
        PointF point2 = new PointF(closest.X - step, y);
        // When GeometryHelper3.Intersects reports a crossing for these points, null is returned so
        // that GetCandidatePoints falls back to the vertical path.
        if (!GeometryHelper3.Intersects(anchor, point1, point2))
        {
            return new PointF[] { anchor, point1, point2 };
        }
        return null;
    }

    private static PointF[] GetVerticalPoints(PointF anchor, PointContext context)
    {
        RectangleF bounds = context.GetLabelBounds();
        float centerX = bounds.Left + bounds.Width / 2f;
        // The fallback is a single segment to the middle of whichever label edge, top or bottom,
        // is nearer the anchor.
        PointF top = new PointF(centerX, bounds.Top);
        PointF bottom = new PointF(centerX, bounds.Bottom);
        PointF closest = GeometryHelper3.GetClosestPoint(anchor, top, bottom);
        return new PointF[] { anchor, closest };
    }

    private static bool IsInsideSlice(PointContext context)
    {
        ArcGeometry arc = new ArcGeometry(context.GetPlotBounds(), 0d, context.GetSweepAngle());
        // The slice test uses the smaller of the arc radius and the inner size, and it checks the
        // label corners after shrinking the label by 2 units converted to pixels on every side.
        float radius = GeometryHelper3.Min(arc.GetRadius(), context.GetInnerSize());
        PointF center = GeometryHelper3.GetCenter(context.GetPlotBounds());
        float halfWidth = context.GetPlotBounds().Width / 2f;
        float halfHeight = context.GetPlotBounds().Height / 2f;
        float inset = -UnitConverter.ToPixels(2);
        PointF[] vertex = GeometryHelper3.GetCorners(RectangleF.Inflate(context.GetLabelBounds(), inset, inset));
        double startAngle = context.GetStartAngle();
        double endAngle = context.GetEndAngle();
        // With two or fewer y values the range becomes 0 to 359.999, so nearly any angle counts as
        // inside.
        if (context.GetSeries().GetValues().YValues.Count <= 2)
        {
            startAngle = 0d;
            endAngle = 359.999;
        }
        for (int index = 0; index < vertex.Length; index++)
        {
            if (SliceContext.IsPointInSlice(vertex[index], center, startAngle, endAngle, halfWidth, halfHeight, radius))
                return true;
        }
        return false;
    }

    private static bool IsNearLabel(RectangleF labelBounds, float distance, PointF point)
    {
        return RectangleF.Inflate(labelBounds, distance, distance).Contains(point);
    }

    private static PointF GetArcMidPoint(PointContext context)
    {
        // The plot bounds shrink by half the smaller of the inner and outer sizes, and only for
        // inside labels, so the anchor moves onto an arc within the ring.
        float inset = GeometryHelper3.Min(context.GetInnerSize(), context.GetOuterSize()) / 2f;
        ArcGeometry arc = new ArcGeometry(context.IsInside() ? RectangleF.Inflate(context.GetPlotBounds(), -inset, -inset) : context.GetPlotBounds(), 0d, context.GetSweepAngle());
        return arc.GetMidPoint();
    }

    private static float GetLabelOffset(PointContext context)
    {
        if (context.GetSeries().GetDataLabels() != null)
        {
            float offset = context.GetSeries().GetDataLabels().GetOffset();
            // A NaN offset from the data labels counts as unset, and the offset then comes from
            // AxisLayoutHelper.
            if (!float.IsNaN(offset))
                return offset;
        }
        return AxisLayoutHelper.GetLabelOffset(context.GetSeries().GetLabelFormat(), context.GetChartArea());
    }

    private static float GetVerticalOffset(PointContext context, float offset)
    {
        if (!context.HasOffset() || context.IsCentered() || context.IsInside())
            return context.GetLabelBounds().Height / 2f;
        return offset;
    }

    internal static void DrawLeaderLine(PointContext context, PointF[] points)
    {
        // With fewer than two points there is no segment, so nothing is drawn.
        if (points.Length < 2)
            return;
        AttributeValue lineFormat = GetLineFormat(context);
        DrawingShape line = DrawingShape.CreatePolyline(points, false, false);
        AxisLayoutHelper.ApplyLineFormat(line, lineFormat, null, (BaseSerializer)context.GetChartArea().GetTextProperties().GetSerializer(), context.GetSeries().Index);
        context.GetChartArea().GetPartGroup(AxisPart.SeriesDataLabels).Add(line);
    }

    private static AttributeValue GetLineFormat(PointContext context)
    {
        AttributeValue format = context.GetSeries().GetLeaderLineFormat();
        // A non-empty series format is used first and the palette's leader line format second. If
        // neither exists, the series value is returned as it is, even if it is null or empty.
        if (format != null && !format.IsEmpty())
            return format;
        AttributeValue paletteFormat = GetPaletteLineFormat(context);
        if (paletteFormat != null)
            return paletteFormat;
        return format;
    }

    private static AttributeValue GetPaletteLineFormat(PointContext context)
    {
        // Each missing link in the chain from chart to chart space to palette to line yields null,
        // so the caller keeps the series format.
        if (context.GetSeries().GetChart() == null)
            return null;
        if (context.GetSeries().GetChart().GetChartSpace() == null)
            return null;
        ChartPalette palette = context.GetSeries().GetChart().GetChartSpace().GetPalette();
        if (palette == null)
            return null;
        ChartFormatSet formatSet = palette[OpaqueCode.LeaderLine];
        if (formatSet == null || formatSet.GetLine() == null)
            return null;
        return formatSet.GetLine().GetFormat();
    }
}
