/*
 * Places one chart data label's shape next to the element it labels, then moves it back inside the
 * chart area. A static factory (CreateCore, reached through Create, CreateFromMarker,
 * CreateForArc, CreateLabels and CreateAt) picks which label formatting applies and returns null
 * when the label must not be drawn. Otherwise it builds a group shape holding the text and an
 * optional legend key, measures it, moves it so its bounds start at the origin, and lets
 * PositionForChart choose a spot by chart kind. Translate and PlaceAt both prepend a matrix to the
 * shape's transform and apply the same matrix to _labelBounds, so the cached bounds follow the
 * shape. Callers then use ApplyLayout to clamp and attach the shape, and RenderLeaderLine to draw
 * a leader.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex.Drawing.Charts;

internal sealed class DataLabelLayout
{
    /// <summary>
    /// PlaceAtPosition compares the label's position with this sentinel; when they match, it uses
    /// the chart kind's default position instead.
    /// </summary>
    private const ChartDataLabelPosition UnsetPosition = (ChartDataLabelPosition)(-1);

    private readonly ChartHost _host;
    private readonly ChartDataLabel _label;
    private readonly GroupShape4 _shape;
    private readonly double _startAngle;
    private readonly double _sweepAngle;
    /// <summary>
    /// Label rectangle in plot coordinates. Every ApplyTransform and PlaceAt moves it along with
    /// the shape, and GetAbsoluteBounds offsets it by the plot origin.
    /// </summary>
    private RectangleF _labelBounds;
    /// <summary>
    /// Rectangle of the labelled element. Width or height can be negative: bar, waterfall and
    /// manual-layout code test the sign, and other code normalises the edges with Min and Max.
    /// </summary>
    private readonly RectangleF _anchorBounds;
    /// <summary>
    /// Meaning depends on the factory. For arcs it is the arc centre, or the inner arc point when
    /// inner bounds are given.
    /// </summary>
    private readonly PointF _endPoint;
    /// <summary>
    /// For arcs this is the outer half-sweep arc point. For bars its Y (vertical) or X (horizontal)
    /// coordinate is used as the InsideEnd anchor.
    /// </summary>
    private readonly PointF _startPoint;
    private readonly PointF _initialPoint;
    /// <summary>
    /// Set by CreateCore after construction. For stacked or percent bar callouts it is replaced by
    /// NearestEdgePoint once the label has been positioned.
    /// </summary>
    private PointF _leaderTarget;
    /// <summary>
    /// Changed only through SetLeaderLineVisible. RenderLeaderLine requires it for pie-like labels
    /// that are not callouts.
    /// </summary>
    private bool _leaderLineVisible;
    /// <summary>
    /// Set when AnchorResolver cannot resolve a best-fit point and its fallback point is used.
    /// </summary>
    private bool _fallbackUsed;
    private readonly ChartTypeCode _chartType;
    /// <summary>
    /// Vertical depth of a 3D arc. ApplyDepthOffset subtracts it for mid angles between 0 and 180.
    /// </summary>
    private float _depthOffset;
    /// <summary>
    /// Taken from the text shape's HasOverflow result when the layout is created.
    /// </summary>
    private readonly bool _allowOverflow;
    /// <summary>
    /// NaN means not yet computed. GetMidAngle fills it on the first call and reuses it afterwards.
    /// </summary>
    private double _midAngle = double.NaN;

    /// <summary>
    /// CreateCore sets _leaderTarget and _depthOffset right after this constructor, before any
    /// placement runs.
    /// </summary>
    private DataLabelLayout(ChartHost host, ChartDataLabel label, ChartTypeCode chartType, GroupShape4 shape, RectangleF labelBounds, RectangleF anchorBounds, PointF endPoint, PointF startPoint, double startAngle, double sweepAngle, bool allowOverflow)
    {
        _label = label;
        _shape = shape;
        _labelBounds = labelBounds;
        _host = host;
        _anchorBounds = anchorBounds;
        // Computed once from the anchor centre, so later moves of the label do not change it.
        // PlaceFunnel centres the label on it.
        _initialPoint = GeometryHelper2.CenterOfRectangle(_anchorBounds);
        _endPoint = endPoint;
        _startPoint = startPoint;
        _startAngle = startAngle;
        _sweepAngle = sweepAngle;
        _chartType = chartType;
        _allowOverflow = allowOverflow;
    }

    /// <summary>
    /// Clamps first, so the shape is attached to the SeriesDataLabels group already in its final
    /// position.
    /// </summary>
    internal void ApplyLayout()
    {
        KeepWithinBounds();
        AttachShape(GetChartArea().GetElementGroup(ChartElementKind.SeriesDataLabels));
    }

    internal void AttachShape(GroupShape4 group)
    {
        // If either the shape or the group is null, nothing is attached.
        if (_shape != null && group != null)
        {
            group.AddChild(_shape);
        }
    }

    /// <summary>
    /// Measures overshoot against a rectangle at the origin with the chart area's size, using
    /// plot-offset bounds. For example, an absolute left edge at -5 gives left = -5, so the label
    /// moves +5 horizontally. All four offsets are computed before any move is made.
    /// </summary>
    internal void KeepWithinBounds()
    {
        RectangleF bounds = GetAbsoluteBounds();
        RectangleF area = new RectangleF(PointF.Empty, GetChartArea().GetSize());
        float left = bounds.Left - area.Left;
        float right = bounds.Right - area.Right;
        float top = bounds.Top - area.Top;
        float bottom = bounds.Bottom - area.Bottom;
        if (left < 0f)
        {
            Translate(-left, 0f);
        }
        if (right > 0f)
        {
            Translate(-right, 0f);
        }
        if (top < 0f)
        {
            Translate(0f, -top);
        }
        if (bottom > 0f)
        {
            Translate(0f, -bottom);
        }
    }

    /// <summary>
    /// Returns a matrix that puts the chosen side of the label on point, with GetLabelPadding as
    /// the gap. Only the label's width and height are used, so the result assumes the bounds start
    /// at the origin, which CreateCore ensures. Example: width 100, height 40, point (500,300),
    /// Left gives a net shift of (400 - p, 280), so the right edge sits p before the point and the
    /// label is centred vertically on it.
    /// </summary>
    internal AffineMatrix CreatePositionTransform(PointF point, LabelAlignment2 alignment)
    {
        AffineMatrix matrix = new AffineMatrix();
        matrix.Translate(point.X, point.Y, MatrixOrder.Prepend);
        // An alignment outside these five cases adds no offset, so the label's top-left corner
        // lands on point.
        switch (alignment)
        {
            case LabelAlignment2.Center:
                matrix.Translate(-_labelBounds.Width / 2f, -_labelBounds.Height / 2f, MatrixOrder.Prepend);
                break;
            case LabelAlignment2.Left:
                matrix.Translate(-(_labelBounds.Width + GetLabelPadding()), -_labelBounds.Height / 2f, MatrixOrder.Prepend);
                break;
            case LabelAlignment2.Right:
                matrix.Translate(GetLabelPadding(), -_labelBounds.Height / 2f, MatrixOrder.Prepend);
                break;
            case LabelAlignment2.Above:
                matrix.Translate(-_labelBounds.Width / 2f, -(_labelBounds.Height + GetLabelPadding()), MatrixOrder.Prepend);
                break;
            case LabelAlignment2.Below:
                matrix.Translate(-_labelBounds.Width / 2f, GetLabelPadding(), MatrixOrder.Prepend);
                break;
        }
        return matrix;
    }

    internal void Translate(float dx, float dy)
    {
        AffineMatrix matrix = new AffineMatrix();
        matrix.Translate(dx, dy, MatrixOrder.Prepend);
        ApplyTransform(matrix);
    }

    /// <summary>
    /// Prepending applies the new matrix before the shape's existing transform. If the shape is
    /// null, neither the transform nor _labelBounds changes.
    /// </summary>
    internal void ApplyTransform(AffineMatrix matrix)
    {
        if (_shape != null)
        {
            // A missing transform is replaced by an identity matrix, so Multiply always has a
            // target.
            if (_shape.GetTransform() == null)
            {
                _shape.SetTransform(new AffineMatrix());
            }
            _shape.GetTransform().Multiply(matrix, MatrixOrder.Prepend);
            _labelBounds = matrix.TransformRectangle(_labelBounds);
        }
    }

    /// <summary>
    /// Non-arc labels pass zero angles and zero depth, so the depth shift in ApplyDepthOffset never
    /// moves them.
    /// </summary>
    internal static DataLabelLayout Create(ChartHost host, int index, ChartSeries series, RectangleF anchorBounds, PointF endPoint, PointF startPoint, PointF leaderTarget)
    {
        return CreateCore(host, series, index, anchorBounds, endPoint, startPoint, leaderTarget, 0d, 0d, 0f);
    }

    internal static DataLabelLayout CreateSimple(ChartHost host, int index, ChartSeries series, RectangleF anchorBounds, PointF endPoint, PointF startPoint, PointF leaderTarget)
    {
        return CreateCore(host, series, index, anchorBounds, endPoint, startPoint, leaderTarget, 0d, 0d, 0f);
    }

    /// <summary>
    /// The anchor is a square with side scale, centred on the marker. Location (100,200) with scale
    /// 10 gives (95,195,10,10). The end point, start point and leader target are all the marker
    /// location.
    /// </summary>
    internal static DataLabelLayout CreateFromMarker(ChartHost host, int index, ChartSeries series, PointWithScale marker)
    {
        PointF location = marker.GetLocation();
        float size = marker.GetScale();
        RectangleF bounds = new RectangleF(location.X - size / 2f, location.Y - size / 2f, size, size);
        return CreateCore(host, series, index, bounds, location, location, location, 0d, 0d, 0f);
    }

    /// <summary>
    /// Builds the arc anchor. The points are taken from an arc that sweeps only half the slice, and
    /// the bounds are adjusted for the slice's mid angle before CreateCore runs.
    /// </summary>
    internal static DataLabelLayout CreateForArc(ChartHost host, int index, ChartSeries series, RectangleF bounds, RectangleF innerBounds, float depthOffset, double startAngle, double sweepAngle)
    {
        double midAngle = MathUtil.NormalizeAngle(startAngle + sweepAngle / 2d);
        // When the mid angle lies strictly between 0 and 180 and the depth is nonzero, the bounds
        // move down by depthOffset. Start 30 and sweep 60 give a mid angle of 60, so they move;
        // start 200 and sweep 40 give 220, so they do not. ApplyDepthOffset later moves placement
        // points up by the same amount.
        if (midAngle > 0d && midAngle < 180d && !MathUtil.IsZero(depthOffset))
        {
            AffineMatrix shift = new AffineMatrix();
            shift.Translate(0f, depthOffset, MatrixOrder.Prepend);
            bounds = shift.TransformRectangle(bounds);
        }
        ArcGeometry2 arc = new ArcGeometry2(bounds, startAngle, sweepAngle / 2d);
        PointF endPoint = arc.GetCenter();
        PointF startPoint = arc.GetArcMidPoint();
        // Non-empty inner bounds replace the end point with the inner arc's half-sweep point.
        if (!innerBounds.IsEmpty)
        {
            ArcGeometry2 innerArc = new ArcGeometry2(innerBounds, startAngle, sweepAngle / 2d);
            endPoint = innerArc.GetArcMidPoint();
        }
        bounds = GeometryUtil.AdjustForAngle(bounds, midAngle);
        // Passes an empty leader target.
        return CreateCore(host, series, index, bounds, endPoint, startPoint, PointF.Empty, startAngle, sweepAngle, depthOffset);
    }

    internal static DataLabelLayout[] CreateLabels(ChartHost host, ChartSeries series, PointF[] points)
    {
        return CreateLabels(host, series, points, null, null, null, null);
    }

    internal static DataLabelLayout[] CreateLabels(ChartHost host, ChartSeries series, PointF[] points, PointF[] leaderTargets)
    {
        return CreateLabels(host, series, points, null, leaderTargets, null, null);
    }

    internal static DataLabelLayout[] CreateLabels(ChartHost host, ChartSeries series, PointF[] points, PointF[] leaderTargets, DataPoint[] values, DataPoint[] categories)
    {
        return CreateLabels(host, series, points, null, leaderTargets, values, categories);
    }

    /// <summary>
    /// Returns an array as long as points. An entry stays null when the value point is missing, its
    /// category is missing, or CreateCore rejects it.
    /// </summary>
    internal static DataLabelLayout[] CreateLabels(ChartHost host, ChartSeries series, PointF[] points, PointF[] startPoints, PointF[] leaderTargets, DataPoint[] values, DataPoint[] categories)
    {
        DataLabelLayout[] layouts = new DataLabelLayout[points.Length];
        // Missing leader targets or start points fall back to the label points themselves.
        if (leaderTargets == null)
        {
            leaderTargets = points;
        }
        if (startPoints == null)
        {
            startPoints = points;
        }
        for (int i = 0; i < points.Length; i++)
        {
            // When values or categories arrays are given, they are read at position i. Otherwise
            // the value comes from the series' raw points and the category from the category
            // lookup.
            DataPoint point = values == null ? series.GetRawPoint(i) : values[i];
            if (point != null)
            {
                if ((categories == null ? series.GetCategories().GetPoint(point.GetIndex()) : categories[i]) != null)
                {
                    int pointIndex = series.GetPointIndex(point);
                    RectangleF markerBounds = series.GetChartDataPoint(pointIndex).Marker.GetBounds(points[i]);
                    // The layout receives the data point's own index, not the loop position i. The
                    // anchor is the marker's bounds around points[i].
                    layouts[i] = CreateCore(host, series, point.GetIndex(), markerBounds, points[i], startPoints[i], leaderTargets[i], 0d, 0d, 0f);
                }
            }
        }
        return layouts;
    }

    /// <summary>
    /// Uses point as the leader target.
    /// </summary>
    internal static DataLabelLayout CreateAt(ChartHost host, ChartSeries series, int index, PointF point, PointF startPoint, RectangleF anchorBounds)
    {
        return CreateCore(host, series, index, anchorBounds, point, startPoint, point, 0d, 0d, 0f);
    }

    /// <summary>
    /// Creation order matters. First the label is resolved and checked, then the anchor point is
    /// tested, then the shape is built and measured, then it is moved to the origin, and only then
    /// is it positioned and its leader target chosen.
    /// </summary>
    private static DataLabelLayout CreateCore(ChartHost host, ChartSeries series, int index, RectangleF anchorBounds, PointF endPoint, PointF startPoint, PointF leaderTarget, double startAngle, double sweepAngle, float depthOffset)
    {
        ChartContext context = host.GetContext();
        ChartDataLabel label = ResolveDataLabel(host.GetChartGroup(), series, index);
        // Returns null for a missing, hidden or invisible label, and for a callout whose anchor
        // extends outside the plot size.
        if (label == null || label.IsHidden || !label.IsVisible || label.IsCallout() && IsOutsidePlot(anchorBounds, host))
        {
            return null;
        }
        // Bar groups test the same anchor point that PlaceBar will later use. Other kinds test
        // startPoint. The cast assumes the series' bar group is a ChartBuilder.
        PointF anchor = host.GetChartGroup().IsBarType()
            ? ComputeBarAnchor((ChartBuilder)series.GetChartGroup(), label, anchorBounds, startPoint, endPoint)
            : startPoint;
        // A label whose anchor point lies outside the context is dropped unless the chart allows
        // labels outside.
        if (!context.ContainsPoint(anchor) && !host.GetChartGroup().GetChartPart().GetChart().AllowsLabelsOutside())
        {
            return null;
        }
        GroupShape4 shape = new GroupShape4(null);
        shape.SetTransform(new AffineMatrix());
        FontInstance text = CreateTextShape(label, context);
        RectangleF labelBounds = ComputeLabelBounds(context, label, text);
        shape.AddChild(text.GetShape());
        if (label.ShowLegendKey)
        {
            BoundsCalculator calculator = new BoundsCalculator();
            BorderStyle3 legendKey = CreateLegendKey(series.GetChartGroup(), series, index, label, context);
            RectangleF keyBounds = calculator.CalculateBounds(legendKey.GetShape());
            // Area charts use a 0.5 pt gap and a 7 pt left offset for the key. Other kinds use 1
            // pt for both.
            float gap = UnitConverter4.PointsToEmu(series.GetChartGroup().IsAreaType() ? 0.5f : 1f);
            float keyLeft = UnitConverter4.PointsToEmu(series.GetChartGroup().IsAreaType() ? 7f : 1f);
            float textOffset = keyLeft + keyBounds.Right + gap;
            // The text is moved right so it starts after the key plus the gap. This moves only the
            // text shape and does not change labelBounds.
            text.GetShape().GetTransform().Translate(textOffset, 0f, MatrixOrder.Prepend);
            shape.AddChild(legendKey.GetShape());
            legendKey.GetShape().SetTransform(new AffineMatrix());
            float halfTextHeight = ChartRenderHelper.MeasureHeight(label.GetTextContent(), context) / 2f;
            // Centres the key on half the text height. 19050 equals the default top inset that
            // GetPaddedTextContent applies.
            float keyTop = 19050f + halfTextHeight - legendKey.GetSize() / 2f;
            legendKey.GetShape().GetTransform().Translate(keyLeft, labelBounds.Y + keyTop, MatrixOrder.Prepend);
            // Only area charts widen the measured bounds by the key offset. For other kinds the
            // key is left outside labelBounds.
            if (series.GetChartGroup().IsAreaType())
            {
                labelBounds = new RectangleF(labelBounds.X, labelBounds.Y, labelBounds.Width + textOffset, labelBounds.Height);
            }
        }
        DataLabelLayout layout = new DataLabelLayout(host, label, series.GetChartGroup().GetChartKind(), shape, labelBounds, anchorBounds, endPoint, startPoint, startAngle, sweepAngle, text.HasOverflow());
        layout._leaderTarget = leaderTarget;
        layout._depthOffset = depthOffset;
        // Moves the shape so the measured bounds start at (0,0). CreatePositionTransform's offsets
        // depend on this, so this step must run before PositionForChart.
        layout.Translate(-labelBounds.X, -labelBounds.Y);
        layout.PositionForChart(host.GetChartGroup());
        // Runs after positioning, because NearestEdgePoint needs the label's final bounds.
        if (label.IsCallout() && series.GetChartGroup().IsStackedOrPercent() && series.GetChartGroup().IsBarType())
        {
            layout._leaderTarget = NearestEdgePoint(layout.GetLabelBounds(), anchorBounds);
        }
        return layout;
    }

    /// <summary>
    /// If the label overlaps the anchor, returns the label's top-left corner. Otherwise returns the
    /// midpoint of the anchor edge nearest the label's centre. Example: anchor (0,0,50,100) and
    /// label centre (80,40). 40 lies inside 0..100, so left and right are compared: toLeft = 80 and
    /// toRight = 30, which gives (50,50). Ties go to the right or bottom edge.
    /// </summary>
    private static PointF NearestEdgePoint(RectangleF labelBounds, RectangleF anchorBounds)
    {
        if (!RectangleF.Intersect(labelBounds, anchorBounds).IsEmpty)
        {
            return labelBounds.Location;
        }
        float centerX = labelBounds.X + labelBounds.Width / 2f;
        float centerY = labelBounds.Y + labelBounds.Height / 2f;
        float top = Math.Min(anchorBounds.Top, anchorBounds.Bottom);
        float bottom = Math.Max(anchorBounds.Top, anchorBounds.Bottom);
        float left = Math.Min(anchorBounds.Left, anchorBounds.Right);
        float right = Math.Max(anchorBounds.Left, anchorBounds.Right);
        float x, y;
        float toLeft = Math.Abs(centerX - left);
        float toRight = Math.Abs(centerX - right);
        float toTop = Math.Abs(centerY - top);
        float toBottom = Math.Abs(centerY - bottom);
        if (centerY > top && centerY < bottom)
        {
            x = toLeft < toRight ? left : right;
            y = anchorBounds.Top + anchorBounds.Height / 2f;
        }
        else
        {
            x = anchorBounds.Left + anchorBounds.Width / 2f;
            y = toTop < toBottom ? top : bottom;
        }
        return new PointF(x, y);
    }

    /// <summary>
    /// Stock groups are never reported as outside. Horizontal ChartBuilder groups test only the X
    /// extent against the width; all others test only the Y extent against the height. Min and Max
    /// handle negative sizes, so Y = -20 with height 30 spans -20..10 and counts as outside.
    /// </summary>
    private static bool IsOutsidePlot(RectangleF bounds, ChartHost host)
    {
        if (host.GetChartGroup().IsStockType())
        {
            return false;
        }
        SizeF size = host.GetContext().GetSize();
        ChartBuilder builder = host.GetChartGroup() as ChartBuilder;
        if (builder != null && builder.GetSerialMode() == SerialMode.Horizontal)
        {
            if (Math.Max(bounds.X, bounds.Right) > size.Width)
            {
                return true;
            }
            if (Math.Min(bounds.X, bounds.Right) < 0f)
            {
                return true;
            }
            return false;
        }
        if (Math.Min(bounds.Y, bounds.Bottom) < 0f)
        {
            return true;
        }
        if (Math.Max(bounds.Y, bounds.Bottom) > size.Height)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lookup priority is: the series' per-point label, then the series default, then the group's
    /// per-point label, then the group default. The two defaults create new label objects. An
    /// existing per-point label is changed in place by the setters below.
    /// </summary>
    private static ChartDataLabel ResolveDataLabel(ChartGroupBase group, ChartSeries series, int index)
    {
        DataPoint point = series.GetValues().GetPoint(index);
        // Unstacked bars keep empty values and empty categories. Bubble and scatter groups also
        // keep empty values, but not empty categories.
        bool keepEmpty = IsUnstackedBar(group);
        bool keepEmptyCategory = IsUnstackedBar(group);
        keepEmpty = keepEmpty || group.IsBubbleType() || group.GetChartKind() == ChartTypeCode.Scatter;
        if (ShouldSkipPoint(point, keepEmpty))
        {
            return null;
        }
        int pointIndex = series.GetPointIndex(point);
        ChartDataLabel label = null;
        if (series.DataLabels.HasLabel(pointIndex))
        {
            label = series.DataLabels[pointIndex];
        }
        else if (series.DataLabels.HasDefaultLabel())
        {
            label = new ChartDataLabel(series.DataLabels.GetDefaultFormat(), series);
        }
        else if (group.GetDataLabels().HasLabel(pointIndex))
        {
            label = group.GetDataLabels()[pointIndex];
        }
        else if (group.GetDataLabels().HasDefaultLabel())
        {
            label = new ChartDataLabel(group.GetDataLabels().GetDefaultFormat(), series);
        }
        if (label != null)
        {
            label.SetIndex(pointIndex);
            label.SetPointIndex(point.GetIndex());
            // The category is looked up by the data point's own index, which was just stored on
            // the label.
            if (ShouldSkipPoint(series.GetCategories().GetPointMap().Find(label.GetPointIndex()), keepEmptyCategory))
            {
                label = null;
            }
            else
            {
                label.SetSeries(series);
            }
        }
        return label;
    }

    private static bool IsUnstackedBar(ChartGroupBase group)
    {
        return group.GetChartKind() == ChartTypeCode.Bar && !group.IsStackedOrPercent();
    }

    /// <summary>
    /// Null points are always skipped. Because &amp;&amp; binds tighter than ||, keepEmpty only
    /// rescues non-null points whose text matches the table string or that report IsEmpty.
    /// </summary>
    private static bool ShouldSkipPoint(DataPoint point, bool keepEmpty)
    {
        return point == null || (point.GetText() == StringTable.GetString(1247165699) || point.IsEmpty()) && !keepEmpty;
    }

    private static FontInstance CreateTextShape(ChartDataLabel label, ChartContext context)
    {
        RectangleF manualBounds = RectangleF.Empty;
        // Text wraps at the context width minus a margin on each side, unless a manual size gives
        // the width.
        float maxWidth = context.GetWidth() - 2f * context.GetSettings().Margin;
        if (label.HasManualSize())
        {
            manualBounds = GetManualBounds(context, label);
            maxWidth = manualBounds.Width;
        }
        ShapeTextContent textContent = GetPaddedTextContent(label);
        // Custom text and content with the first-item flag use the data-label style for the
        // context. Other labels start from an empty border set.
        BorderSet6 borders = label.HasCustomText() || label.GetContent().HasFirstItemFlag()
            ? ChartRenderHelper.BuildStyleForKind(context, ForceFlag.DataLabel)
            : new BorderSet6();
        RenderContext5 renderContext = new RenderContext5(textContent, label.GetFormatCode(), borders, context.GetSettings().GetDocument().GetFontCache(), context.GetSettings().GetCulture(), maxWidth);
        return FontInstance.Create(
            GetRenderContent(label),
            renderContext,
            context,
            manualBounds,
            (float)textContent.GetFormat().GetLeftInset(),
            (float)textContent.GetFormat().GetRightInset(),
            (float)textContent.GetFormat().GetTopInset(),
            (float)textContent.GetFormat().GetBottomInset());
    }

    /// <summary>
    /// Resolves the manual layout against a rectangle at the origin with the context's size.
    /// </summary>
    private static RectangleF GetManualBounds(ChartContext context, ChartDataLabel label)
    {
        return ChartRenderHelper.ApplyPlotInsets(new RectangleF(PointF.Empty, context.GetSize()), label.GetManualLayout(), context);
    }

    private static RectangleF ComputeLabelBounds(ChartContext context, ChartDataLabel label, FontInstance text)
    {
        RectangleF bounds = text.GetBounds();
        // Stock labels (not radar) with no overflow and no legend key shrink by 38100 on each side
        // and 19050 on top and bottom. For example, 200000 by 80000 becomes 123800 by 41900.
        if (label.GetChartGroup().IsStockType() && !label.GetChartGroup().IsRadarType() && !text.HasOverflow() && !label.ShowLegendKey)
        {
            bounds = RectangleF.Inflate(bounds, -38100f, -19050f);
        }
        // A manual size replaces both the measured bounds and the stock shrink with a rectangle
        // centred on the text. Text (0,0,100,40) with a manual size of 200 by 60 gives
        // (-50,-10,200,60).
        if (label.HasManualSize())
        {
            RectangleF manualBounds = GetManualBounds(context, label);
            RectangleF textBounds = text.GetBounds();
            float left = textBounds.X - (manualBounds.Width - textBounds.Width) / 2f;
            float top = textBounds.Y - (manualBounds.Height - textBounds.Height) / 2f;
            bounds = new RectangleF(left, top, manualBounds.Width, manualBounds.Height);
        }
        return bounds;
    }

    /// <summary>
    /// The label's content is returned unchanged unless it has custom text with a drawing and no
    /// first-item flag.
    /// </summary>
    private static ShapeContent GetRenderContent(ChartDataLabel label)
    {
        if (!label.HasCustomText() || label.GetContent() == null || label.GetContent().HasFirstItemFlag() || label.GetContent().GetDrawing() == null)
        {
            return label.GetContent();
        }
        // Works on a deep clone, so the label's own content keeps its paragraph and run borders.
        ShapeContent content = label.GetContent().DeepClone();
        content.GetDrawing().SetDefaults(new ChartDefaults());
        foreach (Paragraph3 paragraph in content.GetDrawing().GetParagraphs())
        {
            paragraph.EnsureParagraphProps().SetBorders(new BorderSet6());
            foreach (ChildNode2 child in paragraph.GetChildren())
            {
                // Each run receives the borders object from its paragraph's properties, the one
                // set on the line above.
                child.GetRunFormat().SetBorders(paragraph.EnsureParagraphProps().GetBorders());
            }
        }
        return content;
    }

    /// <summary>
    /// Content that already has insets is used as it is. Otherwise a clone gets 38100 left and
    /// right and 19050 top and bottom, and the label's content is not changed.
    /// </summary>
    private static ShapeTextContent GetPaddedTextContent(ChartDataLabel label)
    {
        ShapeTextContent content;
        if (label.GetTextContent().GetFormat().HasInsets())
        {
            content = label.GetTextContent();
        }
        else
        {
            content = label.GetTextContent().Clone();
            content.GetFormat().SetLeftInset(38100);
            content.GetFormat().SetTopInset(19050);
            content.GetFormat().SetRightInset(38100);
            content.GetFormat().SetBottomInset(19050);
        }
        return content;
    }

    private static BorderStyle3 CreateLegendKey(ChartGroupBase group, ChartSeries series, int pointIndex, ChartDataLabel label, ChartContext context)
    {
        // Per-point formatting is used only when the context has exactly one series and the
        // group's second series count is also one. Otherwise the series default point is used.
        ChartDataPoint dataPoint = group.GetContext().GetSeriesList().Count == 1 && group.GetSeries2().GetCount() == 1
            ? series.GetChartDataPoint(pointIndex)
            : series.GetDefaultDataPoint();
        float offset = ChartShapeLayout.MeasureOffset(label.GetTextContent(), context);
        double fontSize = label.GetTextContent().GetTextRunFormat().GetFont().GetSize();
        ChartLegend legend = group.GetContext().GetChartSpace().GetChartPart().GetChart().GetLegend();
        // When a legend exists, the key's font size comes from the series' legend entry, or from
        // the legend text if that entry is null, instead of the label's font.
        if (legend != null)
        {
            ChartLegendEntry entry = legend.GetEntry(series.GetSeriesIndex());
            fontSize = (entry != null ? entry.GetTextContent() : legend.GetTextContent()).GetTextRunFormat().GetFont().GetSize();
        }
        int index;
        // Pie kinds and Line3D index the key by data point. All other kinds index it by series.
        switch (group.GetChartKind())
        {
            case ChartTypeCode.Line3D:
            case ChartTypeCode.Pie:
            case ChartTypeCode.Pie3D:
            case ChartTypeCode.Doughnut:
            case ChartTypeCode.PieOfPie:
                index = pointIndex;
                break;
            default:
                index = series.GetSeriesIndex();
                break;
        }
        return ChartShapeLayout.DispatchLayout(group, index, dataPoint, offset, fontSize, context);
    }

    /// <summary>
    /// Kinds not listed here, and Extended groups other than waterfall or funnel, get no placement.
    /// Their label keeps its top-left corner at the plot origin before any manual layout is
    /// applied.
    /// </summary>
    private void PositionForChart(ChartGroupBase group)
    {
        switch (group.GetChartKind())
        {
            case ChartTypeCode.Bar:
            case ChartTypeCode.Bar3D:
                PlaceBar((ChartBuilder)group);
                break;
            case ChartTypeCode.Scatter:
            case ChartTypeCode.Line:
            case ChartTypeCode.Line3D:
            case ChartTypeCode.Stock:
                PlaceAtPosition(ChartDataLabelPosition.Right);
                break;
            case ChartTypeCode.Radar:
                PlaceRadar();
                break;
            case ChartTypeCode.Bubble:
                PlaceBubble();
                break;
            case ChartTypeCode.Pie:
            case ChartTypeCode.Pie3D:
            case ChartTypeCode.Doughnut:
            case ChartTypeCode.PieOfPie:
                PlacePie(group);
                break;
            case ChartTypeCode.Area:
            case ChartTypeCode.Area3D:
                PlaceAtPosition(ChartDataLabelPosition.Center);
                break;
            case ChartTypeCode.Extended:
                if (group.GetSeriesType() == ChartSeriesType.Waterfall)
                {
                    PlaceWaterfall();
                }
                else if (group.GetSeriesType() == ChartSeriesType.Funnel)
                {
                    PlaceFunnel();
                }
                break;
        }
        // Manual layout clamps first, then moves by the manual X and Y offsets. For bars whose
        // anchor height is negative, the Y offset is negated.
        if (_label.HasManualLayout())
        {
            KeepWithinBounds();
            RectangleF manualBounds = GetManualBounds(GetChartArea(), _label);
            float direction = _label.GetChartGroup().IsBarType() && _anchorBounds.Height < 0f ? -1f : 1f;
            float dx = manualBounds.X;
            float dy = direction * manualBounds.Y;
            RectangleF absoluteBounds = GetAbsoluteBounds();
            // In Edge mode the offset is measured from the current absolute edge, so the label's
            // absolute left ends at the manual X. A left edge at 300 with X = 120 gives dx = -180.
            if (_label.GetManualLayout().GetXMode() == LayoutMode.Edge)
            {
                dx -= absoluteBounds.Left;
            }
            if (_label.GetManualLayout().GetYMode() == LayoutMode.Edge)
            {
                dy -= absoluteBounds.Top;
            }
            Translate(dx, dy);
        }
    }

    private void PlaceAtPosition(ChartDataLabelPosition defaultPosition)
    {
        // Any position other than Left, Above, Below or Center, including an unset one whose
        // default is Right, uses the Right placement.
        switch (_label.GetPosition() == UnsetPosition ? defaultPosition : _label.GetPosition())
        {
            case ChartDataLabelPosition.Left:
                PlaceAt(new PointF(_anchorBounds.Left, _endPoint.Y), LabelAlignment2.Left);
                return;
            case ChartDataLabelPosition.Above:
                PlaceAt(new PointF(_endPoint.X, _anchorBounds.Top), LabelAlignment2.Above);
                return;
            case ChartDataLabelPosition.Below:
                PlaceAt(new PointF(_endPoint.X, _anchorBounds.Bottom), LabelAlignment2.Below);
                return;
            case ChartDataLabelPosition.Center:
                PlaceAt(_endPoint, LabelAlignment2.Center);
                return;
            default:
                PlaceAt(new PointF(_anchorBounds.Right, _endPoint.Y), LabelAlignment2.Right);
                return;
        }
    }

    private void PlaceWaterfall()
    {
        // A bar that grows upward (negative anchor height) gets a negative offset and Below
        // alignment. Otherwise the offset of 1.5 times the padding is added to Y and the label is
        // aligned Above. Both are measured from the leader target.
        float offset = (_anchorBounds.Height < 0f ? -1f : 1f) * 1.5f * GetLabelPadding();
        PointF target = GetLeaderTarget();
        PointF point = new PointF(target.X, target.Y + offset);
        LabelAlignment2 alignment = _anchorBounds.Height < 0f ? LabelAlignment2.Below : LabelAlignment2.Above;
        PlaceAt(point, alignment);
    }

    private void PlaceFunnel()
    {
        PlaceAt(GetInitialPoint(), LabelAlignment2.Center);
    }

    /// <summary>
    /// Callouts are treated as OutsideEnd. Every non-Center alignment is mirrored for bars that run
    /// in the negative direction.
    /// </summary>
    private void PlaceBar(ChartBuilder builder)
    {
        bool vertical = builder.GetSerialMode() == SerialMode.Vertical;
        bool stacked = builder.IsStackedOrPercent();
        PointF point = ComputeBarAnchor(builder, _label, _anchorBounds, _startPoint, _endPoint);
        ChartDataLabelPosition position = _label.IsCallout() ? ChartDataLabelPosition.OutsideEnd : _label.GetPosition();
        LabelAlignment2 alignment = GetBarAlignment(position, vertical, stacked);
        if (position != ChartDataLabelPosition.Center)
        {
            alignment = FlipForNegative(builder, _anchorBounds, _endPoint, _startPoint, vertical, alignment);
        }
        // A label that does not fit inside the bar moves to the anchor's Bottom edge (vertical) or
        // Left edge (horizontal). It is aligned by the sign of the bar's size.
        if (DoesNotFitInside(point, alignment, vertical, stacked))
        {
            if (vertical)
            {
                point = new PointF(point.X, _anchorBounds.Bottom);
                alignment = _anchorBounds.Height < 0f ? LabelAlignment2.Below : LabelAlignment2.Above;
            }
            else
            {
                point = new PointF(_anchorBounds.Left, point.Y);
                alignment = _anchorBounds.Width < 0f ? LabelAlignment2.Left : LabelAlignment2.Right;
            }
        }
        PlaceAt(point, alignment);
    }

    /// <summary>
    /// Center uses the bar centre. InsideEnd takes the start point's coordinate along the bar's
    /// length, and InsideBase the end point's. Other positions on unstacked bars use the start
    /// point along the length and the centre across it. Stacked bars use the centre for those
    /// positions.
    /// </summary>
    private static PointF ComputeBarAnchor(ChartBuilder builder, ChartDataLabel label, RectangleF bounds, PointF startPoint, PointF endPoint)
    {
        bool vertical = builder.GetSerialMode() == SerialMode.Vertical;
        bool stacked = builder.IsStackedOrPercent();
        float centerX = bounds.X + bounds.Width / 2f;
        float centerY = bounds.Y + bounds.Height / 2f;
        ChartDataLabelPosition position = label.IsCallout() ? ChartDataLabelPosition.OutsideEnd : label.GetPosition();
        PointF point;
        switch (position)
        {
            case ChartDataLabelPosition.Center:
                point = new PointF(centerX, centerY);
                break;
            case ChartDataLabelPosition.InsideEnd:
                point = vertical ? new PointF(centerX, startPoint.Y) : new PointF(startPoint.X, centerY);
                break;
            case ChartDataLabelPosition.InsideBase:
                point = vertical ? new PointF(centerX, endPoint.Y) : new PointF(endPoint.X, centerY);
                break;
            default:
                float x = stacked || vertical ? centerX : startPoint.X;
                float y = stacked || !vertical ? centerY : startPoint.Y;
                point = new PointF(x, y);
                break;
        }
        return point;
    }

    private static LabelAlignment2 GetBarAlignment(ChartDataLabelPosition position, bool vertical, bool stacked)
    {
        LabelAlignment2 alignment;
        switch (position)
        {
            case ChartDataLabelPosition.Center:
                alignment = LabelAlignment2.Center;
                break;
            case ChartDataLabelPosition.InsideEnd:
                alignment = vertical ? LabelAlignment2.Below : LabelAlignment2.Left;
                break;
            case ChartDataLabelPosition.InsideBase:
                alignment = vertical ? LabelAlignment2.Above : LabelAlignment2.Right;
                break;
            default:
                // For the positions not listed above, stacked bars centre the label. Unstacked
                // bars put it above (vertical) or to the right (horizontal).
                alignment = stacked ? LabelAlignment2.Center : vertical ? LabelAlignment2.Above : LabelAlignment2.Right;
                break;
        }
        return alignment;
    }

    /// <summary>
    /// Pushes the label past the end point, along the line from the start point to the end point.
    /// Start (0,0), end (30,40) and offset 5 give length 50, scale 0.1 and the point (33,44). When
    /// the length is zero, the label is centred on the end point.
    /// </summary>
    private void PlaceRadar()
    {
        PointF start = GetStartPoint();
        PointF end = GetEndPoint();
        float dx = end.X - start.X;
        float dy = end.Y - start.Y;
        float length = (float)Math.Sqrt(dx * dx + dy * dy);
        PointF point = GetEndPoint();
        if (!MathUtil.IsZero(length))
        {
            float scale = GetRadialOffset() / length;
            point = new PointF(end.X + dx * scale, end.Y + dy * scale);
        }
        PlaceAt(point, LabelAlignment2.Center);
    }

    /// <summary>
    /// Ten percent of the anchor's smaller side. It is negative if that side is negative.
    /// </summary>
    private float GetRadialOffset()
    {
        return Math.Min(_anchorBounds.Height, _anchorBounds.Width) * 0.1f;
    }

    /// <summary>
    /// Stacked bars and OutsideEnd positions always report a fit. This check uses the raw position,
    /// not the OutsideEnd value substituted for callouts.
    /// </summary>
    private bool DoesNotFitInside(PointF point, LabelAlignment2 alignment, bool vertical, bool stacked)
    {
        if (stacked)
        {
            return false;
        }
        if (_label.GetPosition() == ChartDataLabelPosition.OutsideEnd)
        {
            return false;
        }
        // A bar with zero length along its value axis never fits.
        if (MathUtil.IsZero(_anchorBounds.Height) && vertical || MathUtil.IsZero(_anchorBounds.Width) && !vertical)
        {
            return true;
        }
        // Positions the label hypothetically without moving it. If no overlap is found, it fits.
        // Otherwise it fails when the overlap is shorter than the label along the bar's axis: for
        // a vertical bar, a label 40 high with 25 of overlap fails.
        RectangleF bounds = CreatePositionTransform(point, alignment).TransformRectangle(_labelBounds);
        RectangleF overlap = RectangleF.Intersect(_anchorBounds, bounds);
        if (overlap.IsEmpty)
        {
            return false;
        }
        if (!vertical)
        {
            return overlap.Width < bounds.Width;
        }
        return overlap.Height < bounds.Height;
    }

    private static LabelAlignment2 FlipForNegative(ChartBuilder builder, RectangleF bounds, PointF endPoint, PointF startPoint, bool vertical, LabelAlignment2 alignment)
    {
        // Mirrors the alignment when a vertical bar's end point lies above its start point
        // (smaller Y), or a horizontal bar's end point lies to the right of its start point.
        // Center is never mirrored.
        if (vertical && endPoint.Y < startPoint.Y || !vertical && endPoint.X > startPoint.X)
        {
            switch (alignment)
            {
                case LabelAlignment2.Left:
                    return LabelAlignment2.Right;
                case LabelAlignment2.Right:
                    return LabelAlignment2.Left;
                case LabelAlignment2.Above:
                    return LabelAlignment2.Below;
                case LabelAlignment2.Below:
                    return LabelAlignment2.Above;
                default:
                    return alignment;
            }
        }
        return alignment;
    }

    private void PlaceBubble()
    {
        // The ring 2.25 pt outside the bubble is where Left, Right, Above and Below labels start.
        // Any other position centres the label.
        float margin = UnitConverter4.PointsToEmu(2.25);
        RectangleF outer = RectangleF.Inflate(_anchorBounds, margin, margin);
        PointF point;
        LabelAlignment2 alignment;
        switch (_label.GetPosition())
        {
            case ChartDataLabelPosition.Left:
                point = new PointF(outer.Left, _anchorBounds.Y + _anchorBounds.Height / 2f);
                alignment = LabelAlignment2.Left;
                break;
            case ChartDataLabelPosition.Right:
                point = new PointF(outer.Right, _anchorBounds.Y + _anchorBounds.Height / 2f);
                alignment = LabelAlignment2.Right;
                break;
            case ChartDataLabelPosition.Above:
                point = new PointF(_anchorBounds.X + _anchorBounds.Width / 2f, outer.Top);
                alignment = LabelAlignment2.Above;
                break;
            case ChartDataLabelPosition.Below:
                point = new PointF(_anchorBounds.X + _anchorBounds.Width / 2f, outer.Bottom);
                alignment = LabelAlignment2.Below;
                break;
            default:
                point = new PointF(_anchorBounds.X + _anchorBounds.Width / 2f, _anchorBounds.Y + _anchorBounds.Height / 2f);
                alignment = LabelAlignment2.Center;
                break;
        }
        PlaceAt(point, alignment);
    }

    private void PlacePie(ChartGroupBase group)
    {
        bool doughnut = group.GetChartKind() == ChartTypeCode.Doughnut;
        PointF point;
        // With a manual layout, doughnuts use the slice midpoint and other pie kinds use the
        // outside-end point. Without one, doughnuts always use Center.
        if (_label.HasManualLayout())
        {
            point = doughnut ? GetSliceMidPoint() : GetOutsideEndPoint();
        }
        else
        {
            switch (doughnut ? ChartDataLabelPosition.Center : _label.GetPosition())
            {
                case ChartDataLabelPosition.Center:
                    point = GetSliceMidPoint();
                    break;
                case ChartDataLabelPosition.OutsideEnd:
                    point = GetOutsideEndPoint();
                    break;
                case ChartDataLabelPosition.InsideEnd:
                    point = GetInsideEndPoint();
                    break;
                default:
                    // A position other than Center, OutsideEnd or InsideEnd logs a warning and
                    // falls back to the best-fit point.
                    GetChartArea().GetDocumentContext().GetWarningLogger().Log(LogLevel.Warning, DiagnosticCode.Layout, StringTable.GetString(1247165688));
                    point = GetBestFitPoint();
                    break;
            }
        }
        // The computed points already allow for the label's size, so the label is centred on them.
        PlaceAt(point, LabelAlignment2.Center);
    }

    /// <summary>
    /// Checks run in order. Without ShowLeaderLines, only doughnuts whose label and series default
    /// both lack the leader-line flag continue. A label that shows no content stops, unless it is a
    /// bubble showing bubble size. A label that is not a callout must be pie-like and marked
    /// visible. A label that is not pie-like and overlaps its anchor stops. Otherwise the label is
    /// clamped and the line is drawn.
    /// </summary>
    internal void RenderLeaderLine()
    {
        if (!_label.ShowLeaderLines)
        {
            if (!IsDoughnutSeries())
            {
                return;
            }
            if (HasLeaderLineFlag())
            {
                return;
            }
        }
        if (!_label.ShowCategoryName && !_label.ShowValue && !_label.ShowSeriesName && !_label.ShowPercentage && !_label.ShowDataLabelsRange)
        {
            if (GetSeriesType() != ChartTypeCode.Bubble || !_label.ShowBubbleSize)
            {
                return;
            }
        }
        if (!_label.IsCallout())
        {
            if (!IsPieLike() || !IsLeaderLineVisible())
            {
                return;
            }
        }
        if (OverlapsAnchor() && !IsPieLike())
        {
            return;
        }
        KeepWithinBounds();
        LeaderLineRenderer.Render(this);
    }

    /// <summary>
    /// The label is grown by the chart margin on every side. Bars test it against the whole anchor
    /// rectangle; other kinds test it against the anchor's centre point only.
    /// </summary>
    private bool OverlapsAnchor()
    {
        float margin = GetChartArea().GetSettings().Margin;
        float top = Math.Min(_anchorBounds.Bottom, _anchorBounds.Top);
        float bottom = Math.Max(_anchorBounds.Bottom, _anchorBounds.Top);
        float left = Math.Min(_anchorBounds.Left, _anchorBounds.Right);
        float right = Math.Max(_anchorBounds.Left, _anchorBounds.Right);
        if (!_host.GetChartGroup().IsBarType())
        {
            top = top + _anchorBounds.Height / 2f;
            bottom = top;
            left = left + _anchorBounds.Width / 2f;
            right = left;
        }
        return _labelBounds.Bottom + margin > top && _labelBounds.Top - margin < bottom && _labelBounds.Right + margin > left && _labelBounds.Left - margin < right;
    }

    /// <summary>
    /// Midpoint of the end and start points, then adjusted for depth.
    /// </summary>
    private PointF GetSliceMidPoint()
    {
        return ApplyDepthOffset(new PointF((_endPoint.X + _startPoint.X) / 2f, (_endPoint.Y + _startPoint.Y) / 2f));
    }

    private PointF GetInsideEndPoint()
    {
        // Pie-of-pie labels created with zero angles use the end point moved down by half the
        // label height.
        if (MathUtil.IsZero(_startAngle) && MathUtil.IsZero(_sweepAngle) && GetSeriesType() == ChartTypeCode.PieOfPie)
        {
            return new PointF(_endPoint.X, _endPoint.Y + _labelBounds.Height / 2f);
        }
        // The arc lies on an anchor shrunk by half the label size, so a label centred on it stays
        // inside the slice.
        ArcGeometry2 arc = new ArcGeometry2(RectangleF.Inflate(_anchorBounds, -_labelBounds.Width / 2f, -_labelBounds.Height / 2f), 0d, GetMidAngle());
        return ApplyDepthOffset(arc.GetArcMidPoint());
    }

    /// <summary>
    /// Uses an arc 4.5 pt outside the anchor. The label is then shifted by half its size, depending
    /// on the mid angle rotated by 90. This point gets no depth offset.
    /// </summary>
    private PointF GetOutsideEndPoint()
    {
        float margin = UnitConverter4.PointsToEmu(4.5);
        ArcGeometry2 arc = new ArcGeometry2(RectangleF.Inflate(_anchorBounds, margin, margin), 0d, GetMidAngle());
        PointF arcPoint = arc.GetArcMidPoint();
        double angle = MathUtil.NormalizeAngle(GetMidAngle() + 90d);
        float dx = GetHorizontalShift(angle, _labelBounds.Width);
        float dy = GetVerticalShift(angle, _labelBounds.Height);
        return new PointF(arcPoint.X + dx, arcPoint.Y + dy);
    }

    /// <summary>
    /// Angles below 10, above 350 or between 165 and 195 give 0. Angles in (0,180) give +width/2,
    /// and angles in (180,360) give -width/2. So 45 gives +w/2, 200 gives -w/2, and exactly 180
    /// gives 0.
    /// </summary>
    private static float GetHorizontalShift(double angle, float width)
    {
        float shift = 0f;
        if (MathUtil.IsGreaterOrEqual(angle, 0d) && angle < 10d || (angle > 350d || angle > 165d && angle < 195d))
        {
            shift = 0f;
        }
        else if (angle > 0d && angle < 180d)
        {
            shift = width / 2f;
        }
        else if (angle > 180d && angle < 360d)
        {
            shift = -width / 2f;
        }
        return shift;
    }

    /// <summary>
    /// Angles in 75 to 125 and 265 to 285 give 0. Angles in [0,90) or (270,360] give -height/2, and
    /// angles in (90,270) give +height/2. So 30 gives -h/2, 150 gives +h/2, and exactly 90 or 270
    /// give 0.
    /// </summary>
    private static float GetVerticalShift(double angle, float height)
    {
        float shift = 0f;
        if (angle > 75d && angle < 125d || angle > 265d && angle < 285d)
        {
            shift = 0f;
        }
        else if (MathUtil.IsGreaterOrEqual(angle, 0d) && angle < 90d || angle > 270d && MathUtil.IsLessOrEqual(angle, 360d))
        {
            shift = -height / 2f;
        }
        else if (angle > 90d && angle < 270d)
        {
            shift = height / 2f;
        }
        return shift;
    }

    /// <summary>
    /// The fallback point is returned without the depth adjustment. Only this path sets
    /// _fallbackUsed.
    /// </summary>
    private PointF GetBestFitPoint()
    {
        PointF point;
        PointF fallback;
        if (!AnchorResolver.TryResolve(this, out point, out fallback))
        {
            _fallbackUsed = true;
            return fallback;
        }
        return ApplyDepthOffset(point);
    }

    /// <summary>
    /// Uses the same mid-angle test as CreateForArc and moves the point up by the depth, undoing
    /// that method's downward shift. With depth 20 and mid angle 60, a point at Y 150 moves to Y
    /// 130.
    /// </summary>
    private PointF ApplyDepthOffset(PointF point)
    {
        double midAngle = MathUtil.NormalizeAngle(_startAngle + _sweepAngle / 2d);
        if (midAngle > 0d && midAngle < 180d && !MathUtil.IsZero(_depthOffset))
        {
            AffineMatrix shift = new AffineMatrix();
            shift.Translate(0f, -_depthOffset, MatrixOrder.Prepend);
            return shift.TransformPoint(point);
        }
        return point;
    }

    /// <summary>
    /// Unlike ApplyTransform, this assumes the shape and its transform exist. CreateCore creates
    /// both before calling PositionForChart.
    /// </summary>
    private void PlaceAt(PointF point, LabelAlignment2 alignment)
    {
        AffineMatrix matrix = CreatePositionTransform(point, alignment);
        _shape.GetTransform().Multiply(matrix, MatrixOrder.Prepend);
        _labelBounds = matrix.TransformRectangle(_labelBounds);
    }

    /// <summary>
    /// The label bounds are relative to the plot. With the plot at (40,30), a label at (10,5) is at
    /// (50,35) in chart-area coordinates.
    /// </summary>
    private RectangleF GetAbsoluteBounds()
    {
        RectangleF plotBounds = _host.GetPlotBounds();
        AffineMatrix matrix = new AffineMatrix();
        matrix.Translate(plotBounds.X, plotBounds.Y, MatrixOrder.Prepend);
        return matrix.TransformRectangle(_labelBounds);
    }

    internal bool IsLeaderLineVisible()
    {
        return _leaderLineVisible;
    }

    internal void SetLeaderLineVisible(bool visible)
    {
        _leaderLineVisible = visible;
    }

    /// <summary>
    /// Static padding of 3 in PointsToLength units. It sets the gap between the anchor point and an
    /// aligned label, and the waterfall offset.
    /// </summary>
    internal static float GetLabelPadding()
    {
        return UnitConverter4.PointsToLength(3);
    }

    /// <summary>
    /// Can be negative when the anchor's width is negative.
    /// </summary>
    internal float GetHalfWidth()
    {
        return _anchorBounds.Width / 2f;
    }

    internal float GetHalfHeight()
    {
        return _anchorBounds.Height / 2f;
    }

    internal PointF GetInitialPoint()
    {
        return _initialPoint;
    }

    internal RectangleF GetAnchorBounds()
    {
        return _anchorBounds;
    }

    internal RectangleF GetLabelBounds()
    {
        return _labelBounds;
    }

    internal double GetStartAngle()
    {
        return _startAngle;
    }

    internal double GetSweepAngle()
    {
        return _sweepAngle;
    }

    /// <summary>
    /// Computed from the start angle, sweep and anchor on the first call and cached in _midAngle.
    /// </summary>
    internal double GetMidAngle()
    {
        if (double.IsNaN(_midAngle))
        {
            _midAngle = GeometryUtil.ComputeMidAngle(_startAngle, _sweepAngle, _anchorBounds);
        }
        return _midAngle;
    }

    internal bool WasFallbackUsed()
    {
        return _fallbackUsed;
    }

    internal ChartContext GetChartArea()
    {
        return _host.GetContext();
    }

    internal ChartDataLabel GetLabel()
    {
        return _label;
    }

    internal ChartTypeCode GetSeriesType()
    {
        return _chartType;
    }

    /// <summary>
    /// The same four kinds that PositionForChart sends to PlacePie.
    /// </summary>
    internal bool IsPieLike()
    {
        ChartTypeCode type = GetSeriesType();
        return type == ChartTypeCode.Pie || type == ChartTypeCode.Pie3D || type == ChartTypeCode.Doughnut || type == ChartTypeCode.PieOfPie;
    }

    internal bool GetAllowOverflow()
    {
        return _allowOverflow;
    }

    internal PointF GetEndPoint()
    {
        return _endPoint;
    }

    internal PointF GetStartPoint()
    {
        return _startPoint;
    }

    internal PointF GetLeaderTarget()
    {
        return _leaderTarget;
    }

    internal bool IsDoughnutSeries()
    {
        return GetSeriesType() == ChartTypeCode.Doughnut;
    }

    /// <summary>
    /// True if the label's own flags or its series' default label format contain ShowLeaderLines.
    /// When the label has no series, only its own flags are checked.
    /// </summary>
    private bool HasLeaderLineFlag()
    {
        bool labelFlag = _label.GetFlags().Contains(DataLabelFlag.ShowLeaderLines);
        bool seriesFlag = _label.GetSeries() != null && _label.GetSeries().DataLabels.GetDefaultFormat().Contains(DataLabelFlag.ShowLeaderLines);
        return labelFlag || seriesFlag;
    }
}
