using System;
using ZenbeMex.XAttr;

/// <summary>
/// Lays out a single pie, exploded or 3-D, from the first series of the chart type.
/// </summary>
internal class PieChartLayout2 : ChartLayoutBase
{
    public PieChartLayout2(ChartContext context) : base(context)
    {
        this.chartType = (PieChartType)context;
    }

    protected override void RenderChart(IGeometryCalculator calculator, ChartContext4 context)
    {
        this.calculator = calculator;
        
        context.EnterGroup(context.CreateGroup(AxisPart.PieChartSeries));
        DrawPie(context);
        LabelPlacer.Place(Points);
        context.ExitGroup();
    }

    protected override void RenderLabels(ChartDataLabelHost host, ChartContext4 context)
    {
        string[] texts = GetLabelTexts(GetFirstSeries());
        for (int index = 0; index < texts.Length; index++)
            RenderLabel(host, context, index, GetFirstSeries().GetDataPoint(index), texts[index]);
    }

    [Link]
    private readonly PieChartType chartType;
    private IGeometryCalculator calculator;
    private float radiusY;
    private float radiusX;
    private float depth;

    private System.Drawing.RectangleF pieBounds;

    private System.Drawing.RectangleF explosionBounds;

    /// <summary>
    /// The series that represents the pie we want.
    /// We assume there is only one series that will define the single pie.
    /// </summary>
    private ZenbeMex.Drawing.Charts.ChartSeries series;

    protected static System.Drawing.RectangleF GetCircleBounds(System.Drawing.PointF center, float radius)
    {
        float height = radius;
        float width = radius;

        return GetEllipseBounds(center, height, width);
    }

    protected static System.Drawing.RectangleF GetEllipseBounds(System.Drawing.PointF center, float radiusY, float radiusX)
    {
        return CreateRectAt(center, radiusY, radiusX);
    }

    protected static System.Drawing.RectangleF CreateRectAt(System.Drawing.PointF center, float radiusY, float radiusX)
    {
        return new System.Drawing.RectangleF(center.X - radiusX, center.Y - radiusY, radiusX * 2, radiusY * 2);
    }

    /// <summary>
    /// Applies the explosion to set the adjusted grow factors
    /// </summary>
    protected float ApplyExplosion(float value)
    {
        if (GetFirstSeries().GetDefaultDataPoint().Explosion >= 0)
            value /= 1 + GetFirstSeries().GetDefaultDataPoint().Explosion / 100f;
        return value;
    }

    /// <summary>
    /// Builds the distortion from the start of one point in the pie. Each point is manipulated differently.
    /// </summary>
    protected static TransformMatrix ComputeLabelOffset(double startAngle, double sweepAngle, float radius, int explosion, System.Drawing.RectangleF bounds, System.Drawing.SizeF area,
        System.Drawing.RectangleF offset)
    {
        float radiusY = radius;
        float radiusX = radius;

        return ComputeLabelPlacement(startAngle, sweepAngle, radiusY, radiusX, explosion, area, bounds, offset);
    }

    /// <summary>
    /// Builds the distortion from the start of one point in the pie. Each point is manipulated differently.
    /// </summary>
    protected static TransformMatrix ComputeLabelPlacement(double startAngle, double sweepAngle, float radiusY, float radiusX, int explosion, System.Drawing.SizeF area,
         System.Drawing.RectangleF bounds, System.Drawing.RectangleF offset)
    {

        // Without a positive explosion the slice stays in place.
        if (explosion <= 0)
            return new TransformMatrix();

        float dx, dy;
        double angle;

        // Angles are taken from the top, so 90 is added before converting.
        double start = startAngle + 90;
        // Get the angle in the center 
        angle = MathUtil.ToRadians(start + sweepAngle / 2d);

        // The shift is the radius times the explosion percentage: a radius of 100 with 20 gives
        // 20.
        float shiftX = radiusX * (explosion / 100f);
        float shiftY = radiusY * (explosion / 100f);

        dx = shiftX * (float)(Math.Sin(angle));
        dy = -shiftY * (float)(Math.Cos(angle));

        System.Drawing.RectangleF arc = GetArcBounds(bounds, start, sweepAngle);
        arc = new System.Drawing.RectangleF(arc.X + offset.X, arc.Y + offset.Y, arc.Width, arc.Height);

        // Ensure points remain inside the constraints

        // Top-Bottom Y constraints
        if (arc.Y + dy < 0 || arc.Bottom + dy > area.Height)
        {
            // Rectify Y, adjust y by same amount it was changed, adjust X to same amount
            dy = arc.Y + dy < 0 ? -arc.Y : area.Height - arc.Bottom;
            dx = -dy * (float)(Math.Tan(angle));
        }

        // Left-Right constraints
        if (arc.X + dx < 0 || arc.Right + dx > area.Width)
        {
            dx = arc.X + dx < 0 ? -arc.X : area.Width - arc.Right;
            dy = MathUtil.IsZero(Math.Tan(angle)) ? dy : -dx / (float)(Math.Tan(angle));
        }

        TransformMatrix matrix = new TransformMatrix();
        matrix.Translate(dx, dy, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        return matrix;
    }

    /// <summary>
    /// Transforms the percentages into angles
    /// </summary>
    protected static double[] ComputeSliceAngles(double startAngle, DataPoint[] points, double total, System.Drawing.RectangleF bounds)
    {
        double[] angles = new double[points.Length];
        if (points.Length == 0)
            return angles;

        double[] steps = SliceContext.GetArcSteps(startAngle, bounds);

        double stepTotal = 0;
        for (int step = 0; step < steps.Length; step++)
            stepTotal += steps[step];

        int usedSteps = 0;

        float sum = 0;

        double covered = 0;
        double position = 0;

        for (int index = 0; index < angles.Length; index++)
        {
            // Missing and near-zero points get a zero sweep and use no steps.
            if (DataPoint.IsMissing(points[index]) || MathUtil.IsNearZero(points[index].GetValue()))
            {
                angles[index] = 0f;
                continue;
            }

            sum += Math.Abs(points[index].GetMagnitude());  // Sum the parts up to whatever point we are at now to adjust

            // Adjust the radian measure to account for any rounding errors we get
            // when converting percentages over to radians

            double target = stepTotal * (sum / total);
            int count = 0;
            while (count + usedSteps < steps.Length && covered < target)
            {
                covered += steps[count + usedSteps]; count++;
            }
            usedSteps += count;

            // Fraction of the last step that overshoots the target; it is taken from this slice
            // and given to the next one.
            double overshoot = (covered - target) / steps[usedSteps - 1];

            position += count - overshoot;

            // The last slice keeps its overshoot so the full turn is covered.
            angles[index] = index == angles.Length - 1 ? position + overshoot : position;
            position = overshoot;
        }

        return angles;
    }

    protected static double[] ComputeSeriesAngles(double startAngle, ZenbeMex.Drawing.Charts.ChartSeries series, System.Drawing.RectangleF bounds)
    {
        DataPoint[] points = series.GetData().GetValues().GetPoints();
        double total = series.GetData().GetValues().GetTotal();

        return ComputeSliceAngles(startAngle, points, total, bounds);
    }

    /// <summary>
    /// Draws the pie from the rectangle that bounds the entire area. Will draw a straight circle if no distortions found.
    /// </summary>
    private void DrawPie(ChartContext4 context)
    {
        // This one case basically means it did not find any series to graph; empty pie
        if (MathUtil.IsZero(GetSeriesCount()))
            return;

        ComputeBounds();



        int seriesIndex;
        int pointIndex;
        double startAngle;

        ZenbeMex.Drawing.Charts.ChartSeries current;
        double[] angles;


        float growFactor = 0; // Growfactor in terms of an explosion shape
        int dataIndex;
        int explosionCount = 1; // Count of explosions, 1 if an explosion, 0 if not.

        // Exploded pies draw every series as a ring; growFactor splits the gap between the radius
        // and the explosion box among them.
        if (IsExploded())
        {
            growFactor = (radiusY - explosionBounds.Height / 2) / GetSeriesCount();
            explosionCount = GetSeriesCount();
        }

        for (seriesIndex = 0; seriesIndex < explosionCount; seriesIndex++)
        {
            current = chartType.GetSeries()[seriesIndex];
            startAngle = GetStartAngle();
            DataPoint[] points;
            float grow, shrink;

            System.Drawing.RectangleF sliceBounds;
            System.Drawing.RectangleF slice;
            System.Drawing.RectangleF outer;
            SliceContext slicer = new SliceContext(current, context);

            angles = ComputeSeriesAngles(startAngle, current, pieBounds);
            points = current.GetData().GetValues().GetPoints();

            grow = seriesIndex * growFactor;
            float growY = grow; //Grow in
            // Inner rings shrink the pie box; the last series has no shrink.
            shrink = (seriesIndex + 1 - GetSeriesCount()) * growFactor;
            float shrinkY = shrink;

            sliceBounds = System.Drawing.RectangleF.Inflate(pieBounds, shrink, shrinkY);  // embed new rectangle with the needed inflation

            System.Drawing.RectangleF outerBounds = System.Drawing.RectangleF.Inflate(explosionBounds, grow, growY);

            for (pointIndex = 0; pointIndex < angles.Length; pointIndex++)
            {
                if (!DataPoint.IsMissing(points[pointIndex]))
                {
                    dataIndex = points[pointIndex].GetIndex();
                    ZenbeMex.Drawing.Charts.ChartDataPoint point = current.GetDataPoint(dataIndex);

                    // Applies the distortion matrices
                    TransformMatrix offset = ComputeLabelPlacement(startAngle, angles[pointIndex], radiusY, radiusX, point.Explosion, context.GetSize(), sliceBounds, calculator.GetBounds());

                    slice = offset.TransformRect(sliceBounds);
                    outer = offset.TransformRect(outerBounds);

                    this.DrawSlice(slicer, startAngle, angles[pointIndex], slice, outer, dataIndex);

                    PointContext pointContext = PointContext.Create(GetChartIndex(), dataIndex, current, slice, outer, depth, startAngle, angles[pointIndex]);
                    this.AddPoint(pointContext);
                    // Only points that were drawn advance the start angle.
                    startAngle += angles[pointIndex]; // Add to next start angle the angle it took to graph the last wedge
                }
            }
        }
    }

    private void DrawSlice(SliceContext slicer, double startAngle, double sweepAngle, System.Drawing.RectangleF bounds, System.Drawing.RectangleF outerBounds, int index)
    {
        if (MathUtil.IsNearZero(sweepAngle))
            return;

        // 3-D slices use depth and ignore the outer bounds.
        if (chartType.IsThreeD())
        {
            slicer.Draw(depth, startAngle, sweepAngle, bounds, index);
        }
        else
        {
            slicer.Draw(startAngle, sweepAngle, bounds, outerBounds, index);
        }
    }

    private void ComputeBounds()
    {
        System.Drawing.PointF origin = calculator.GetOrigin();

        // Radii and depth come from the calculator, reduced by the default explosion.
        radiusY = this.ApplyExplosion(calculator.GetScale());
        radiusX = this.ApplyExplosion(calculator.GetRotation());
        depth = this.ApplyExplosion(calculator.GetOpacity());

        pieBounds = GetEllipseBounds(origin, radiusY, radiusX);
        explosionBounds = GetExplosionBounds(origin, radiusY, radiusX);
    }

    private System.Drawing.RectangleF GetExplosionBounds(System.Drawing.PointF center, float radiusY, float radiusX)
    {
        // A non-exploded pie gets a zero-size box at the centre.
        System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(center, System.Drawing.SizeF.Empty);

        if (IsExploded())
        {
            ExplodedChartType exploded = (ExplodedChartType)chartType;
            float height = radiusY * exploded.GetExplosion() / 100f;
            float width = radiusX * exploded.GetExplosion() / 100f;

            bounds = CreateRectAt(center, height, width);
        }

        return bounds;

    }

    /// <summary>
    /// Bounds of the slice's wedge: the centre plus the arc ends, widened to the box edge where the
    /// arc reaches an axis-aligned angle.
    /// </summary>
    private static System.Drawing.RectangleF GetArcBounds(System.Drawing.RectangleF bounds, double startAngle, double sweepAngle)
    {
        float centerX = bounds.X + bounds.Width / 2;
        double endAngle;
        float left, top, right, bottom;
        float centerY = bounds.Y + bounds.Height / 2;

        endAngle = startAngle + sweepAngle;

        left = centerX;
        top = centerY;
        right = centerX;
        bottom = centerY;

        ArcGeometry arc = new ArcGeometry(bounds, startAngle - 90, sweepAngle);
        System.Drawing.PointF startPoint = arc.GetStartPoint();
        System.Drawing.PointF endPoint = arc.GetEndPoint();

        // Calculate bounds. If the start or end angle spans the X and Y angle,
        // use the entire X or Y of the rectangle

        left = MathUtil.Min(new float[] { left, startPoint.X, endPoint.X });
        top = MathUtil.Min(new float[] { top, startPoint.Y, endPoint.Y });
        right = MathUtil.Max(new float[] { right, startPoint.X, endPoint.X });
        bottom = MathUtil.Max(new float[] { bottom, startPoint.Y, endPoint.Y });

        if (CrossesAngle(startAngle, endAngle, 0))
            top = bounds.Y;

        if (CrossesAngle(startAngle, endAngle, 90))
            right = bounds.Right;

        if (CrossesAngle(startAngle, endAngle, 180))
            bottom = bounds.Bottom;

        if (CrossesAngle(startAngle, endAngle, 270))
            left = bounds.X;

        return new System.Drawing.RectangleF(left, top, right - left, bottom - top);
    }

    private static bool CrossesAngle(double startAngle, double endAngle, double axisAngle)
    {
        double offset = ((axisAngle - startAngle) % 360 + 360) % 360;
        if (MathUtil.AreEqual(offset, 360))
            offset = 0;
        return startAngle + offset < endAngle;
    }

    private static float MaxAbs(float first, float second)
    {
        return Math.Max(Math.Abs(first), Math.Abs(second));
    }

    // Helper functions
    protected ZenbeMex.Drawing.Charts.ChartSeries GetFirstSeries()
    {
        // The first series is cached once, and only if one exists.
        if (series == null && chartType.GetSeries().Count > 0)
            series = chartType.GetSeries()[0];

        return series;
    }

    protected int GetSeriesCount()
    {
        return chartType.GetSeries().Count;
    }

    private bool IsExploded()
    {
        return chartType.GetChartKind() == OpaqueKind.ExplodedPie;
    }

    private double GetStartAngle()
    {
        // Rotation is taken from the transform for rotated 3-D charts; either way it is shifted by
        // -90 so angles start at the top.
        return (chartType.IsThreeD() && calculator.GetTransform().HasRotation() ? calculator.GetTransform().GetRotation() : chartType.GetVaryColors()) - 90;
    }
}
