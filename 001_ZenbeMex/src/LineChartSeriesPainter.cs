/*
 * Paints the series of a line chart. In 2D each series becomes path shapes plus markers; in 3D it
 * becomes a face between each pair of neighbouring points. Drop lines, up-down bars, high-low
 * lines and trendlines are added afterwards when the chart data enables them. RenderContent drives
 * the pass: it sets the clip bounds, paints the background, then walks the series in the chart's
 * series order. For a 2D series it first pushes the line-series group, so paths added through
 * GetCurrentGroup land in that group. Paths are built from thinned points and split into separate
 * shapes wherever the data point format changes. Each series registers its drawn points through
 * RegisterPoints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;

internal sealed class LineChartSeriesPainter : SeriesPainterBase
{
    /// <summary>
    /// The context cast to ChartSeriesBase, so the constructor throws unless the context is of that
    /// type.
    /// </summary>
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly ChartSeriesBase chartData;
    public LineChartSeriesPainter(ChartContext context) : base(context)
    {
        this.chartData = (ChartSeriesBase)context;
    }
    protected override void RenderContent(IGeometryCalculator calculator, ChartContext4 context) 
    {
        // The clip bounds are set before the background and any series are painted.
        context.GetOwner().GetResolver().GetCanvasState().SetClipBounds(calculator.GetBounds());
        GetBackgroundPainter().Paint(calculator, context);
        for (int i = 0; i < this.chartData.GetSeries().Count; i ++) 
        {
            // Series are drawn in the order GetSeriesOrder gives. The draw position i, not the
            // series index, is what the 3D renderer receives.
            int seriesIndex = this.chartData.GetSeriesOrder(i);
            ChartSeries series = this.chartData.GetSeries()[seriesIndex];
            System.Drawing.PointF[] points = calculator.GetSeriesPoints(series);
            if (this.chartData.Is3D()) 
            {
                this.Render3DSeries(calculator, series, points, i, context);
            } 
            else 
            {
                // The push and pop around each 2D series make its paths go into the
                // Line2DChartSeries group.
                context.PushGroup(context.GetGroup(AxisPart.Line2DChartSeries));
                int[] indexes = calculator.GetSeriesIndexes(series);
                this.Render2DSeries(series, points, indexes, context);
                context.PopGroup();
            }
        }
        if (this.chartData.HasDropLines()) 
        {
            this.DrawDropLines(calculator, context);
        }
        if (this.chartData.HasUpDownBars()) 
        {
            this.DrawUpDownBars(calculator, context);
        }
        // High-low lines are drawn only when they exist, are visible, and the chart is not 3D.
        if (this.chartData.GetHighLowLines() != null && this.chartData.GetHighLowLines().IsVisible() && !this.chartData.Is3D()) 
        {
            this.DrawHighLowLines(calculator, context);
        }
        ChartTrendlineBuilder.Render(this.chartData, calculator, context);
    }
    /// <summary>
    /// In 3D a point is laid out without marker defaults. In 2D its marker is shown when the chart
    /// shows markers or the point has its own marker.
    /// </summary>
    protected override ShapeResizer GetPointFormat(int index, ChartDataPoint point, ChartDataLabelHost host, ChartContext4 context) 
    {
        if (this.chartData.Is3D()) 
        {
            return ChartPointLayouter.LayoutSinglePoint(index, point, host.GetMarkerSize(), host.GetScale(), context);
        }
        return ChartPointLayouter.LayoutWithDefaults(true, this.chartData.ShowMarkers() || point.HasMarker(), index, point, host.GetMarkerSize(), host.GetScale(), context);
    }
    /// <summary>
    /// Joins each point of the first series to the point at the same index in the last series.
    /// Nothing is drawn with fewer than two series, and an index is skipped if any of its four X
    /// and Y values is empty. The loop runs over the first series' point count.
    /// </summary>
    private void DrawHighLowLines(IGeometryCalculator calculator, ChartContext4 context) 
    {
        if (this.chartData.GetAllSeries().GetCount() <= 1) 
        {
            return;
        }
        int i;
        ChartSeries first = this.chartData.GetAllSeries()[0];
        ChartSeries last = this.chartData.GetAllSeries()[this.chartData.GetAllSeries().GetCount() - 1];
        DataPoint firstX;
        DataPoint firstY;
        DataPoint lastX;
        DataPoint lastY;
        // The line width is converted to canvas distance once and reused for every line.
        float width = calculator.GetDistance(1, this.chartData.GetHighLowLines().GetWidth(), 0);
        for (i = 0; i < first.GetPointCount(); i++) 
        {
            firstX = first.GetXValues().GetAt(i);
            firstY = first.GetYValues().GetAt(i);
            lastX = last.GetXValues().GetAt(i);
            lastY = last.GetYValues().GetAt(i);
            if (!DataPoint.IsEmpty(firstX) && !DataPoint.IsEmpty(firstY) && !DataPoint.IsEmpty(lastX) && !DataPoint.IsEmpty(lastY)) 
            {
                System.Drawing.PointF start = calculator.GetPoint(firstX.GetValue(), firstY.GetValue());
                System.Drawing.PointF end = calculator.GetPoint(lastX.GetValue(), lastY.GetValue());
                HighLowLinePainter.Draw(start, end, width, this.chartData.GetHighLowLines(), context);
            }
        }
    }
    /// <summary>
    /// Each 3D series gets a new group inserted at position 0 of the Line3DChartSeries group, so a
    /// later series sits ahead of earlier ones in that list. Drop lines start from the calculator's
    /// origin after it is mapped into plot space.
    /// </summary>
    private void Render3DSeries(IGeometryCalculator calculator, ChartSeries series, System.Drawing.PointF[] points, int seriesPosition, ChartContext4 context) 
    {
        SeriesRenderer renderer = new SeriesRenderer(calculator, series, context, seriesPosition, this.GetGapDepth());
        ShapeGroup group = new ShapeGroup(null);
        context.GetGroup(AxisPart.Line3DChartSeries).Insert(0, group);
        AddSeriesFaces(renderer, points, group);
        System.Drawing.PointF origin;
        if (this.chartData.HasDropLines()) 
        {
            origin = renderer.MapPlotPoint(calculator.GetOrigin());
            this.AddDropLines(renderer.MapPlotPoints(points), origin, context, group);
        }
        System.Drawing.PointF[] mapped = renderer.MapPlotPoints(points);
        PointContext[] pointContexts = PointContext.Create(this.GetPointHost(), series, mapped);
        this.RegisterPoints(pointContexts);
    }
    /// <summary>
    /// Builds one four-point face for each pair of neighbouring points: value point i, plot point
    /// i, plot point i+1 and value point i+1. Each face uses its own slope offset. n points give
    /// n-1 faces, so a single point gives none.
    /// </summary>
    private static void AddSeriesFaces(SeriesRenderer renderer, System.Drawing.PointF[] points, ShapeGroup group) 
    {
        System.Drawing.PointF[] plotPoints = renderer.MapPlotPoints(points);
        System.Drawing.PointF[] valuePoints = renderer.MapValuePoints(plotPoints);
        float[] slopes = SeriesRenderer.ComputeSlopeOffsets(points);
        for (int i = 0; i < points.Length - 1; i++) 
        {
            System.Drawing.PointF[] face = new System.Drawing.PointF[]{valuePoints[i], plotPoints[i], plotPoints[i + 1], valuePoints[i + 1]};
            renderer.AppendLineShape(face, false, i, slopes[i], group);
        }
    }
    /// <summary>
    /// Smoothing applies when either the chart or this series is smooth. Points are split at gaps,
    /// and each gap-free run becomes its own path. Markers and point registration still use the
    /// full point array.
    /// </summary>
    private void Render2DSeries(ChartSeries series, System.Drawing.PointF[] points, int[] indexes, ChartContext4 context) 
    {
        bool smooth = this.chartData.IsSmooth() || series.Smooth;
        foreach (System.Drawing.PointF[] segment in AxisLayoutHelper.SplitByGaps(points, indexes))
        {
            AddSmoothPath(segment, false, context, series, false, smooth);
        }
        this.DrawMarkers(series, points, context);
        {
            PointContext[] pointContexts = PointContext.Create(this.GetPointHost(), series, points);
            this.RegisterPoints(pointContexts);
        }
    }
    internal void DrawMarkers(ChartSeries series, System.Drawing.PointF[] points, ChartContext4 context) 
    {
        DrawingBuilder builder = AxisLayoutHelper.CreateMarkerBuilder(context, series);
        // An auto-sized marker gets a size only for this drawing. The Size property is removed at
        // the end of the method, so the stored marker stays auto-sized.
        bool autoSize = series.Marker.IsAutoSized();
        if (autoSize) 
        {
            ApplyAutoMarkerSize(series, context);
        }
        for (int i = 0; i < points.Length; i++) 
        {
            // GetValuePoint maps screen position i to a data point. That data point's own index is
            // then used to fetch the Y value and the marker format.
            DataPoint point = series.GetValuePoint(i);
            if (!DataPoint.IsEmpty(point)) 
            {
                DataPoint yValue = series.GetYValues().GetAt(point.GetIndex());
                if (!this.IsMarkerHidden(yValue, point)) 
                {
                    int pointIndex = series.GetPointIndex(point);
                    ChartDataPoint dataPoint = series.GetDataPoint(pointIndex);
                    MarkerDrawing.DrawMarker(points[i], dataPoint.Marker, series.GetSeriesIndex(), context, builder);
                }
            }
        }
        if (autoSize) 
        {
            series.Marker.GetProperties().Remove(ChartMarkerProperty.Size);
        }
    }
    /// <summary>
    /// A default symbol scales with the line width as 2 * width + 3, truncated to an int; for
    /// example, a 2.25 pt line gives 7.5, stored as 7. Any other symbol gets size 5. The width
    /// comes from the series line format when it has one, otherwise from the resolver's series
    /// style converted to points.
    /// </summary>
    private static void ApplyAutoMarkerSize(ChartSeries series, ChartContext4 context) 
    {
        if (series.Marker.Symbol == MarkerSymbol.Default) 
        {
            LineFormat line = series.GetSeriesFormat().GetShapeProperties().GetLineFormat();
            double width = line != null && line.HasWidth() ? line.GetWidth() : UnitConverter.ToPoints(context.GetOwner().GetResolver().GetSeriesStyle(series.GetSeriesIndex()).GetLineWidth());
            series.Marker.Size = (int)(2d * width + 3d);
            return;
        }
        series.Marker.Size = 5;
    }
    /// <summary>
    /// A marker is hidden when the Y value is empty or has no value, or when the category value or
    /// the Y value lies outside its axis range.
    /// </summary>
    private bool IsMarkerHidden(DataPoint yValue, DataPoint point) 
    {
        if (DataPoint.IsEmpty(yValue) || !yValue.HasValue()) 
        {
            return true;
        }
        if (AxisLayoutHelper.IsOutOfRange(this.chartData.GetCategoryAxis(), point.GetValue())) 
        {
            return true;
        }
        if (AxisLayoutHelper.IsOutOfRange(this.chartData.GetValueAxis(), yValue.GetValue())) 
        {
            return true;
        }
        return false;
    }
    internal static void AddSmoothPath(System.Drawing.PointF[] points, bool closed, ChartContext4 context, ChartSeries series, bool uniform, bool smooth) 
    {
        // Fewer than two points produce no shape at all.
        if (points.Length <= 1) 
        {
            return;
        }
        ShapeGroup group = CreatePath(points, closed, context, series, uniform, smooth);
        // The clip rectangle is applied only when the context has non-empty clip bounds. The group
        // is then added to whichever group is current on the context.
        if (!context.GetClipBounds().IsEmpty) 
        {
            group.SetClipPath(PathData.FromRectangle(context.GetClipBounds()));
        }
        context.GetCurrentGroup().Add(group);
    }
    private static ShapeGroup CreatePath(System.Drawing.PointF[] points, bool closed, ChartContext4 context, ChartSeries series, bool uniform, bool smooth) 
    {
        // A non-uniform path splits the line by data point format. A uniform path is one shape
        // styled by the series format.
        if (!uniform) 
        {
            return CreateFormattedPath(points, context, series, smooth);
        }
        return CreateUniformPath(points, closed, context, series, smooth);
    }
    private static ShapeGroup CreateFormattedPath(System.Drawing.PointF[] points, ChartContext4 context, ChartSeries series, bool smooth) 
    {
        ShapeGroup group = new ShapeGroup(null);
        // Points are thinned with a minimum distance of 12700 units before being split into
        // segments.
        IndexedList2<System.Drawing.PointF> thinned = ThinPoints(points, series, 12700f);
        if (smooth || series.Smooth) 
        {
            AddSmoothSegments(series, thinned, group, context);
        } 
        else 
        {
            AddStraightSegments(series, thinned, group, context);
        }
        return group;
    }
    /// <summary>
    /// Keeps a point when its data point differs from that of the last kept point, or when it lies
    /// more than minDistance from the last kept point. Each kept point is stored under its original
    /// index, and the first and last points are always kept. Example: three points at distances 0,
    /// 5000 and 20000 along a line with the same data point keep indexes 0 and 2. The array must
    /// not be empty because points[0] is read; callers reach this through AddSmoothPath, which
    /// passes two or more points.
    /// </summary>
    private static IndexedList2<System.Drawing.PointF> ThinPoints(System.Drawing.PointF[] points, ChartSeries series, float minDistance) 
    {
        int i;
        IndexedList2<System.Drawing.PointF> result = new IndexedList2<System.Drawing.PointF>();
        System.Drawing.PointF lastPoint;
        ChartDataPoint lastDataPoint = series.GetDataPoint(0);
        lastPoint = points[0];
        ChartDataPoint dataPoint;
        System.Drawing.PointF finalPoint = points[points.Length - 1];
        result[0]=lastPoint;
        result[points.Length - 1]=finalPoint;
        for (i = 1; i < points.Length; i++) 
        {
            float distance = GeometryHelper3.Distance(lastPoint, points[i]);
            dataPoint = series.GetDataPoint(i);
            if (dataPoint != lastDataPoint || distance > minDistance) 
            {
                result[i]=points[i];
                lastDataPoint = dataPoint;
                lastPoint = points[i];
            }
        }
        return result;
    }
    /// <summary>
    /// Copies the values in list order and drops the keys.
    /// </summary>
    private static System.Drawing.PointF[] ToArray(IndexedList2<System.Drawing.PointF> list) 
    {
        System.Drawing.PointF[] result = new System.Drawing.PointF[list.Count()];
        for (int i = 0; i < list.Count(); i ++) 
        {
            result[i]=list.GetValueAt(i);
        }
        return result;
    }
    /// <summary>
    /// Collects thinned points into a running segment. When the current data point differs from the
    /// segment's data point, or the last point is reached, the segment is emitted with the
    /// segment's data point format. A new segment then starts at the current point, so neighbouring
    /// segments share an end point. A single point emits nothing.
    /// </summary>
    private static void AddStraightSegments(ChartSeries series, IndexedList2<System.Drawing.PointF> points, ShapeGroup group, ChartContext4 context) 
    {
        int i;
        ChartDataPoint segmentDataPoint = null;
        PointList2 segment = new PointList2();
        for (i = 0; i < points.Count(); i ++) 
        {
            ChartDataPoint dataPoint;
            System.Drawing.PointF point;
            // The data point is looked up using the larger of this position's key and the next
            // kept key.
            int pointIndex = GetSegmentPointIndex(i, points);
            dataPoint = series.GetDataPoint(pointIndex);
            if (i == 0) 
            {
                segmentDataPoint = dataPoint;
            }
            point = points.GetValueAt(i);
            segment.Add(point);
            if (dataPoint != segmentDataPoint || i == points.Count() - 1) 
            {
                if (i > 0) 
                {
                    AddSegmentShape(group, series, segmentDataPoint, context, segment);
                    segment.Clear();
                    segment.Add(point);
                }
            }
            segmentDataPoint = dataPoint;
        }
    }
    private static void AddSegmentShape(ShapeGroup group, ChartSeries series, ChartDataPoint dataPoint, ChartContext4 context, PointList2 points) 
    {
        // The segment is clipped to the canvas and turned into an open polyline, then passed with
        // the group to ApplyPointFormat. A stroke, when present, gets bevel joins.
        DrawingShape shape = DrawingShape.CreatePolyline(ClipToCanvas(points, context), true, false);
        BaseSerializer resolver = context.GetOwner().GetResolver();
        AxisLayoutHelper.ApplyPointFormat(shape, group, dataPoint, resolver, false, series.GetSeriesIndex());
        if (shape.GetStroke() != null) 
        {
            shape.GetStroke().SetLineJoin(LineJoin.Bevel);
        }
    }
    /// <summary>
    /// The canvas rectangle is enlarged by 2.5 pt on every side. Points inside it are kept. For
    /// each step where either end lies outside, the part of the segment that ClipSegment returns is
    /// appended, so a line leaving the canvas is cut at the edge rather than dropped.
    /// </summary>
    private static PointList2 ClipToCanvas(PointList2 points, ChartContext4 context) 
    {
        int i;
        System.Drawing.PointF point;
        System.Drawing.PointF previous;
        PointList2 result;
        System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(0, 0, context.GetCanvasSize().Width, context.GetCanvasSize().Height);
        float margin = UnitConverter.FromPoints(2.5);
        bounds.Inflate(margin, margin);
        previous = System.Drawing.PointF.Empty;
        result = new PointList2();
        bool inside;
        for (i = 0; i < points.Count(); i ++) 
        {
            point = points[i];
            inside = GeometryHelper3.Contains(bounds, point);
            bool previousInside = !previous.IsEmpty && GeometryHelper3.Contains(bounds, previous);
            if (!previous.IsEmpty) 
            {
                if (!inside || !previousInside) 
                {
                    PointList2 clipped = GeometryHelper3.ClipSegment(bounds, previous, point);
                    result.AddList(clipped);
                }
            }
            if (inside) 
            {
                result.Add(point);
            }
            previous = point;
        }
        return result;
    }
    /// <summary>
    /// Turns the thinned points into Bezier control points and walks them three at a time, each
    /// step taking one cubic curve of four points. Each curve is clipped to the canvas enlarged by
    /// 2.5 pt. Before a clipped part is appended, the segment's last point is removed so a shared
    /// join point is not repeated. Example: seven control points give curves starting at 0 and 3,
    /// and the one at 3 (7 - 4) is the last.
    /// </summary>
    private static void AddSmoothSegments(ChartSeries series, IndexedList2<System.Drawing.PointF> points, ShapeGroup group, ChartContext4 context) 
    {
        int i;
        System.Drawing.PointF[] bezier = CurveSmoother.Smooth(ToArray(points), false);
        PointList2 segment = new PointList2();
        int segmentIndex;
        float margin;
        int pointIndex;
        int nextIndex;
        BaseSerializer resolver = context.GetOwner().GetResolver();
        segmentIndex = 0;
        float left = 0;
        float top = 0;
        System.Drawing.SizeF size = context.GetCanvasSize();
        float width = size.Width;
        size=context.GetCanvasSize();
        System.Drawing.PointF[] curve;
        bool customFormat;
        bool nextCustomFormat;
        ChartDataPoint dataPoint;
        System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(left, top, width, size.Height);
        margin = UnitConverter.FromPoints(2.5);
        bounds.Inflate(margin, margin);
        for (i = 0; i < bezier.Length - 3; i += 3) 
        {
            curve = new System.Drawing.PointF[]{bezier[i], bezier[i + 1], bezier[i + 2], bezier[i + 3]};
            foreach (System.Drawing.PointF[] part in GeometryHelper3.ClipBezier(bounds, curve)) 
            {
                if (part.Length != 0) 
                {
                    if (segment.Count() > 0) 
                    {
                        segment.RemoveAt(segment.Count() - 1);
                    }
                    segment.AddRange(part);
                }
            }
            pointIndex = GetSegmentPointIndex(segmentIndex, points);
            customFormat = !series.DataPoints.HasDefaultFormat(pointIndex);
            nextIndex = GetSegmentPointIndex(segmentIndex + 1, points);
            // Past the end nextIndex is -1, and the > 0 test treats that as the default format.
            nextCustomFormat = nextIndex > 0 && !series.DataPoints.HasDefaultFormat(nextIndex);
            // A shape is emitted when this run or the next has a non-default format, or at the
            // final curve. Otherwise the curve stays in the segment and merges with the following
            // curves into one shape.
            if (customFormat | nextCustomFormat || i == bezier.Length - 4) 
            {
                DrawingShape shape = new DrawingShape();
                dataPoint = series.GetDataPoint(pointIndex);
                shape.GetPath().GetFigures().Add(PathFigure.CreateBezier(segment));
                AxisLayoutHelper.ApplyPointFormat(shape, group, dataPoint, resolver, false, series.GetSeriesIndex());
                segment.Clear();
            }
            segmentIndex++;
        }
    }
    /// <summary>
    /// Returns -1 past the end, the key itself at the last position, and otherwise the larger of
    /// this key and the next. Example: keys 0, 3 and 7 give 3 for position 0, 7 for positions 1 and
    /// 2, and -1 for position 3.
    /// </summary>
    private static int GetSegmentPointIndex(int position, IndexedList2<System.Drawing.PointF> points) 
    {
        if (position > points.Count() - 1) 
        {
            return -1;
        }
        int current = points.GetKeyAt(position);
        if (position == points.Count() - 1) 
        {
            return current;
        }
        int next = points.GetKeyAt(position + 1);
        return Math.Max(current, next);
    }
    /// <summary>
    /// Draws the whole thinned run as one shape: a Bezier when smoothing applies, otherwise a
    /// polyline that honours closed. It is styled by the series format rather than per point, and
    /// unlike the formatted path it is not clipped to the canvas.
    /// </summary>
    private static ShapeGroup CreateUniformPath(System.Drawing.PointF[] points, bool closed, ChartContext4 context, ChartSeries series, bool smooth) 
    {
        System.Drawing.PointF[] thinned = ToArray(ThinPoints(points, series, 12700f));
        ShapeGroup group = new ShapeGroup(null);
        DrawingShape shape = new DrawingShape();
        PathFigure figure = smooth || series.Smooth ? PathFigure.CreateBezier(CurveSmoother.Smooth(thinned, false)) : PathFigure.CreatePolyline(thinned, closed, false);
        shape.GetPath().GetFigures().Add(figure);
        AxisLayoutHelper.ApplySeriesFormat(shape, group, series.GetSeriesFormat(), context.GetOwner().GetBaseResolver(), series.GetSeriesIndex());
        return group;
    }
    /// <summary>
    /// The gap depth read here is passed to each 3D SeriesRenderer.
    /// </summary>
    private int GetGapDepth() 
    {
        return (int)this.chartData.GetAttributes().GetValue(AttributeKind.GapDepth);
    }
}
