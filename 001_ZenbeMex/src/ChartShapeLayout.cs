/*
 * Builds the small drawing groups that stand for a chart series or a data point. DispatchLayout
 * picks a layout from the chart kind, and each layout puts a square, a horizontal line, a marker,
 * or a line with a marker into a new GroupShape4. The group is returned in a BorderStyle3 with its
 * width, height, kind and, for lines, the end-cap extension. Line widths and marker sizes are
 * capped from the thickness argument. When a cap changes a line format, the capped format is
 * written onto the object returned by the point's own accessor (esgv, fdtu or feap), not onto the
 * one read first.
 */
using System;
using System.Drawing;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Builds the small shapes that stand for a chart series or a data point.
/// </summary>
internal static class ChartShapeLayout
{
    internal static BorderStyle3 DispatchLayout(ChartGroupBase series, int seriesIndex, ChartDataPoint point, float sizeMarker, double thickness, ChartContext chartLayoutData)
    {
        // Kinds without a case here get the square from LayoutRectangle. The Bubble, Line and
        // Scatter cases cast the series, so it must be of the cast type or an InvalidCastException
        // is thrown.
        ChartTypeCode kind = series.GetChartKind();
        switch (kind)
        {
            case ChartTypeCode.Bubble:
                return LayoutWithFlag(seriesIndex, ((BubbleChartSeries)series).Is3D(), point, sizeMarker, thickness, chartLayoutData);

            // Stock always draws both the line and the marker, whatever the point or series
            // settings say.
            case ChartTypeCode.Stock:
                return LayoutFilled(seriesIndex, point, sizeMarker, thickness, chartLayoutData);

            case ChartTypeCode.Line:
                return LayoutSeries((ChartSeriesBase)series, seriesIndex, point, sizeMarker, thickness, chartLayoutData);

            // Scatter goes through the LabelNode overload, where the series itself decides whether
            // the line is drawn at all.
            case ChartTypeCode.Scatter:
                return LayoutSeries((LabelNode)series, seriesIndex, point, sizeMarker, thickness, chartLayoutData);

            case ChartTypeCode.Radar:
                return LayoutByStyle(series, seriesIndex, point, sizeMarker, thickness, chartLayoutData);
        }

        return LayoutRectangle(seriesIndex, point, sizeMarker, thickness, chartLayoutData);
    }

    /// <summary>
    /// Line series always draw the line. The marker appears when either the series (bzbp) or the
    /// point (fdud) asks for it.
    /// </summary>
    private static BorderStyle3 LayoutSeries(ChartSeriesBase series, int seriesIndex, ChartDataPoint point, float sizeMarker, double thickness, ChartContext chartLayoutData)
    {
        bool showMarker = series.bzbp() || point.fdud();
        return LayoutWithDefaultStyle(true, showMarker, seriesIndex, point, sizeMarker, thickness, chartLayoutData);
    }

    /// <summary>
    /// Unlike the line overload, the line here depends on dbch(), so this overload can produce a
    /// marker-only shape.
    /// </summary>
    private static BorderStyle3 LayoutSeries(LabelNode series, int seriesIndex, ChartDataPoint point, float sizeMarker, double thickness, ChartContext chartLayoutData)
    {
        bool showMarker = series.dbci() || point.fdud();
        return LayoutWithDefaultStyle(series.dbch(), showMarker, seriesIndex, point, sizeMarker, thickness, chartLayoutData);
    }

    /// <summary>
    /// A Filled radar style gives the square. Any other style gives a line, with a marker only for
    /// the Marker style.
    /// </summary>
    private static BorderStyle3 LayoutByStyle(ChartGroupBase series, int seriesIndex, ChartDataPoint point, float sizeMarker, double thickness, ChartContext chartLayoutData)
    {
        AnchorKind style = (AnchorKind)series.GetPropertyBag().afjo(PropertyKey.RadarStyle);
        if (style == AnchorKind.Filled)
            return LayoutRectangle(seriesIndex, point, sizeMarker, thickness, chartLayoutData);

        return LayoutWithDefaultStyle(true, style == AnchorKind.Marker, seriesIndex, point, sizeMarker, thickness, chartLayoutData);
    }

    /// <summary>
    /// Builds a square with sides of sizeMarker. LimitLineWidth returns the original format when no
    /// cap is needed, so the Equals test fails only when the width was reduced. In that case the
    /// frame from esgv() receives the capped format and is used for styling; otherwise the point's
    /// frame is used unchanged.
    /// </summary>
    internal static BorderStyle3 LayoutRectangle(int seriesIndex, ChartDataPoint point, float sizeMarker, double thickness, ChartContext chartLayoutData)
    {
        RectangleF bounds = CreateSquare(sizeMarker);
        GroupShape4 group = new GroupShape4(null);
        DrawingShape shape = DrawingShape.ciot(bounds);
        ChartFrame frame = point.fdue();
        ColorFormat colors = chartLayoutData.bmem().dccy();
        ShapeLineFormat lineFormat = LimitLineWidth(frame.esgy(), colors, seriesIndex, thickness);
        if (!lineFormat.Equals(point.fdue().esgy()))
        {
            frame = point.fdue().esgv();
            frame.esgw(lineFormat);
        }

        ChartRenderHelper.ApplyCategoryFormat(shape, frame, null, colors, seriesIndex);
        group.bwow(shape);
        return new BorderStyle3(group, bounds.Width, bounds.Height, LayoutKind.Rectangle);
    }

    /// <summary>
    /// Caps the line the same way as LayoutRectangle, but puts the capped format on the point
    /// returned by fdtu(). ShapeFactory.azjd then builds the shape from that point and flag, which
    /// is the bubble series' Is3D value when the call comes from DispatchLayout.
    /// </summary>
    internal static BorderStyle3 LayoutWithFlag(int seriesIndex, bool flag, ChartDataPoint point, float sizeMarker, double thickness, ChartContext chartLayoutData)
    {
        RectangleF bounds = CreateSquare(sizeMarker);
        ChartDataPoint target = point;
        ShapeLineFormat lineFormat = LimitLineWidth(point.fdue().esgy(), chartLayoutData.bmem().dccy(), seriesIndex, thickness);
        if (!lineFormat.Equals(point.fdue().esgy()))
        {
            target = point.fdtu();
            target.fdue().esgw(lineFormat);
        }

        GroupShape4 group = new GroupShape4(null);
        DrawingShape shape = ShapeFactory.azjd(seriesIndex, flag, target, bounds, chartLayoutData);
        group.bwow(shape);
        return new BorderStyle3(group, bounds.Width, bounds.Height, LayoutKind.Bubble);
    }

    internal static BorderStyle3 LayoutWithDefaultStyle(bool drawLine, bool drawMarker, int seriesIndex, ChartDataPoint point, float sizeMarker, double thickness, ChartContext chartLayoutData)
    {
        return LayoutLineAndMarker(drawLine, drawMarker, seriesIndex, point, sizeMarker, thickness, chartLayoutData, LayoutKind.Line);
    }

    private static BorderStyle3 LayoutLineAndMarker(bool drawLine, bool drawMarker, int seriesIndex, ChartDataPoint point, float sizeMarker, double thickness, ChartContext chartLayoutData, LayoutKind kind)
    {
        float capExtension = GetCapExtension(point.fdue().esgy());
        RectangleF bounds = GetLineBounds(point.fdue().esgy(), sizeMarker, capExtension);
        GroupShape4 group = new GroupShape4(null);
        ThemeStyle style = chartLayoutData.bmem().dcdc();
        float width = bounds.Height;

        if (drawLine)
        {
            DrawingShape line = CreateLineShape(point.fdue().esgy(), point.fduh(), bounds, thickness, style, seriesIndex);
            // The line is added to the group even when it is invisible. In that case drawLine is
            // cleared, so the marker is centred in a square of the height instead of on the line's
            // midpoint.
            if (ChartRenderHelper.HasVisibleLineOrFill(line))
                width = GetLineLength(point.fdue().esgy().DashStyle());
            else
                drawLine = false;

            group.bwow(line);
        }

        if (drawMarker)
        {
            float middle = bounds.Height / 2f;
            AddMarker(drawLine ? new PointF(bounds.Width / 2f, middle) : new PointF(middle, middle), point, seriesIndex, thickness, chartLayoutData, group);
        }

        return new BorderStyle3(group, width, bounds.Height, kind, capExtension);
    }

    /// <summary>
    /// Draws only the frame's line, with no series, series index 0 and the colors from dcdg().
    /// Unlike LayoutLineAndMarker, the width is the line length even when the line is invisible.
    /// </summary>
    internal static BorderStyle3 LayoutLeader(ChartFrame frame, float sizeMarker, double thickness, ChartContext chartLayoutData)
    {
        float capExtension = GetCapExtension(frame.esgy());
        RectangleF bounds = GetLineBounds(frame.esgy(), sizeMarker, capExtension);
        DrawingShape line = CreateLineShape(frame.esgy(), null, bounds, thickness, chartLayoutData.bmem().dcdg(), 0);
        GroupShape4 group = new GroupShape4(null);
        group.bwow(line);
        float width = GetLineLength(frame.esgy().DashStyle());
        return new BorderStyle3(group, width, bounds.Height, LayoutKind.Line, capExtension);
    }

    internal static BorderStyle3 LayoutFilled(int seriesIndex, ChartDataPoint point, float sizeMarker, double thickness, ChartContext chartLayoutData)
    {
        return LayoutLineAndMarker(true, true, seriesIndex, point, sizeMarker, thickness, chartLayoutData, LayoutKind.Line);
    }

    /// <summary>
    /// When noStroke is set, ApplyLineJoin runs and then the stroke is dropped, so the square shows
    /// only its fill.
    /// </summary>
    internal static BorderStyle3 LayoutLabel(ChartFrame frame, int seriesIndex, float sizeMarker, bool noStroke, ChartContext chartLayoutData)
    {
        RectangleF bounds = CreateSquare(sizeMarker);
        DrawingShape shape = DrawingShape.ciot(bounds);
        ChartRenderHelper.ApplyCategoryFormat(shape, frame, null, chartLayoutData.bmem().dccy(), seriesIndex);
        if (noStroke)
        {
            ChartRenderHelper.ApplyLineJoin(shape);
            shape.SetStroke(null);
        }

        GroupShape4 group = new GroupShape4(null);
        group.bwow(shape);
        return new BorderStyle3(group, bounds.Width, bounds.Height, LayoutKind.Label);
    }

    /// <summary>
    /// Returns a fraction of the measured text height: 0.35 when the resolved font metrics' ejlp()
    /// is true, otherwise 0.45. A height of 20 gives 7 or 9.
    /// </summary>
    internal static float MeasureOffset(ShapeTextContent text, ChartContext chartLayoutData)
    {
        float factor = ChartRenderHelper.ResolveFontMetrics(text, chartLayoutData).ejlp() ? 0.35f : 0.45f;
        return ChartRenderHelper.MeasureHeight(text, chartLayoutData) * factor;
    }

    /// <summary>
    /// Dashed and other non-solid styles get the longer line. GetLineBounds makes the same
    /// solid/non-solid choice and then adds the cap extension.
    /// </summary>
    private static float GetLineLength(ZenbeMex.Drawing.DashStyle dashStyle)
    {
        if (dashStyle != ZenbeMex.Drawing.DashStyle.Solid)
            return 320675f;

        return 244475f;
    }

    private static RectangleF CreateSquare(float size)
    {
        return new RectangleF(0f, 0f, size, size);
    }

    /// <summary>
    /// Builds an open two-point horizontal path across the full width of the bounds at half height.
    /// The capped line format is passed to BuildCappedSegment, and the result is applied through
    /// SetFill.
    /// </summary>
    private static DrawingShape CreateLineShape(ShapeLineFormat lineFormat, ChartGroupBase series, RectangleF bounds, double thickness, ColorFormat colors, int seriesIndex)
    {
        float middle = bounds.Height / 2f;
        PointF start = new PointF(0f, middle);
        PointF end = new PointF(bounds.Width, middle);
        DrawingShape shape = DrawingShape.ciot(new PointF[] { start, end }, false, false);
        ShapeLineFormat limited = LimitLineWidth(lineFormat, colors, seriesIndex, thickness);
        shape.SetFill(ChartRenderHelper.BuildCappedSegment(limited, series, colors, seriesIndex));
        return shape;
    }

    /// <summary>
    /// The marker size is capped at thickness * 0.6, truncated: thickness 12 allows 7, so a size-9
    /// marker is drawn at 7. Nothing is added when MathUtil.adyg accepts the capped size. The
    /// marker outline is capped like the line, and a marker from feap() is used when the width
    /// changes.
    /// </summary>
    private static void AddMarker(PointF position, ChartDataPoint point, int seriesIndex, double thickness, ChartContext chartLayoutData, GroupShape4 group)
    {
        ChartMarker marker = point.Marker;
        float markerSize = Math.Min(marker.Size, GetMaxMarkerSize(thickness));
        if (MathUtil.adyg(markerSize))
            return;

        ShapeLineFormat lineFormat = LimitLineWidth(marker.feay().esgy(), chartLayoutData.bmem().dcde(), seriesIndex, thickness);
        if (!lineFormat.Equals(marker.feay().esgy()))
        {
            marker = point.Marker.feap();
            marker.feay().esgw(lineFormat);
        }

        MarkerRenderer.aoaw(position, marker, seriesIndex, markerSize, chartLayoutData, group);
    }

    /// <summary>
    /// Round and square caps, and a format with no end cap set, extend half the line width past
    /// each end, so a width of 3 gives 1.5. Any other cap adds nothing.
    /// </summary>
    private static float GetCapExtension(ShapeLineFormat lineFormat)
    {
        if (!lineFormat.HasProperty(ShapeKind4.EndCap)
            || lineFormat.EndCap() == ZenbeMex.Drawing.EndCap.Round
            || lineFormat.EndCap() == ZenbeMex.Drawing.EndCap.Square)
        {
            return (float)lineFormat.Width() / 2f;
        }

        return 0f;
    }

    /// <summary>
    /// The width is the base line length for the dash style plus the cap extension. The height is
    /// the requested marker size.
    /// </summary>
    private static RectangleF GetLineBounds(ShapeLineFormat lineFormat, float height, float capExtension)
    {
        float width = (lineFormat.DashStyle() == ZenbeMex.Drawing.DashStyle.Solid ? 244475f : 320675f) + capExtension;
        float boundsHeight = height;
        return new RectangleF(0f, 0f, width, boundsHeight);
    }

    /// <summary>
    /// The cap is half the thickness minus 1, but never below 1: thickness 10 allows 4, and
    /// thickness 3 allows 1.
    /// </summary>
    private static double GetMaxLineWidth(double thickness)
    {
        return Math.Max(1d, 0.5 * thickness - 1d);
    }

    private static int GetMaxMarkerSize(double thickness)
    {
        return (int)(thickness * 0.6);
    }

    private static ShapeLineFormat LimitLineWidth(ShapeLineFormat lineFormat, ColorFormat colors, int seriesIndex, double thickness)
    {
        StrokeStyle stroke = ChartRenderHelper.BuildPointSegment(lineFormat, colors, seriesIndex);
        ShapeLineFormat result = lineFormat;
        double width = Math.Max(UnitConverter4.dosr((double)stroke.eiai()), lineFormat.Width());
        double limit = GetMaxLineWidth(thickness);
        if (width > limit)
        {
            result = lineFormat.Clone();
            result.Width(limit);
        }

        return result;
    }
}
