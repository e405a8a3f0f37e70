/// <summary>
/// Lays out pie and doughnut slices for one chart group. BuildLayout stores the shape path, which
/// ComputeRadii, GetStartAngle and slice placement read, and runs LayoutSlices between two
/// options.bmej calls. LayoutSlices sizes the pie from the path, turns each series' values into
/// sweep angles, shifts exploded slices by a translation kept on the canvas, and passes each slice
/// to a wqk renderer while recording its geometry as SeriesPoints. A plain pie lays out only the
/// first series; a doughnut lays out every series as a ring.
/// </summary>
internal class PieSeriesLayout : ChartRendererBase
{
    [ZenbeMex.XAttr.xzi]
    private readonly bkd pieGroup;

    private IShapePath shapePath;

    private float radiusY;

    private float radiusX;

    private float depth;

    private System.Drawing.RectangleF pieBounds;

    private System.Drawing.RectangleF holeBounds;

    private ZenbeMex.Drawing.Charts.ChartSeries firstSeries;

    public PieSeriesLayout(ChartGroup group)
        : base(group)
    {
        pieGroup = (bkd)group;
    }

    protected override void BuildLayout(IShapePath path, RenderOptions options)
    {
        shapePath = path;
        options.bmek(options.bmej(ChartElementKind.PieChartSeries));
        LayoutSlices(options);
        i.yai(ccqj);
        options.bmej();
    }

    protected override void RenderLabels(SeriesPointArgs args, RenderOptions options)
    {
        string[] array = ChartRendererBase.ccql(GetFirstSeries());
        for (int i = 0; i < array.Length; i++)
        {
            ccql(args, options, i, GetFirstSeries().fedn(i), array[i]);
        }
    }

    protected static System.Drawing.RectangleF SquareBounds(System.Drawing.PointF center, float radius)
    {
        float x = radius;
        float y = radius;
        return EllipseBounds(center, x, y);
    }

    protected static System.Drawing.RectangleF EllipseBounds(System.Drawing.PointF center, float verticalRadius, float horizontalRadius)
    {
        return RectangleFromCenter(center, verticalRadius, horizontalRadius);
    }

    /// <summary>
    /// Takes the vertical radius, then the horizontal one: center (50, 40), vertical 10 and
    /// horizontal 20 give X 30, Y 30, width 40, height 20.
    /// </summary>
    protected static System.Drawing.RectangleF RectangleFromCenter(System.Drawing.PointF center, float verticalRadius, float horizontalRadius)
    {
        return new System.Drawing.RectangleF(center.X - horizontalRadius, center.Y - verticalRadius, horizontalRadius * 2f, verticalRadius * 2f);
    }

    protected float ScaleForExplosion(float radius)
    {
        // Shrinks a radius so that exploded slices still fit: with Explosion 25, 100 becomes 100 /
        // 1.25 = 80. The first series' setting applies to every radius, and 0 leaves the value
        // unchanged.
        if (GetFirstSeries().fedj().Explosion >= 0)
        {
            radius /= 1f + (float)GetFirstSeries().fedj().Explosion / 100f;
        }
        return radius;
    }

    protected static TransformMatrix CreateSliceTransform(double startAngle, double sweepAngle, float radius, int explosion, System.Drawing.RectangleF sliceBounds, System.Drawing.SizeF canvasSize, System.Drawing.RectangleF offset)
    {
        float em = radius;
        float id = radius;
        return ComputeSliceTransform(startAngle, sweepAngle, em, id, explosion, canvasSize, sliceBounds, offset);
    }

    protected static TransformMatrix ComputeSliceTransform(double startAngle, double sweepAngle, float verticalRadius, float horizontalRadius, int explosion, System.Drawing.SizeF canvasSize, System.Drawing.RectangleF sliceBounds, System.Drawing.RectangleF offset)
    {
        if (explosion <= 0)
        {
            return new TransformMatrix();
        }
        // The slice moves outward along its bisector by the explosion percent of each radius, so
        // explosion 20 with horizontal radius 100 gives up to 20 units across; the bisector angle
        // is startAngle + 90 plus half the sweep, passed through MathUtil.adyf before Sin and Cos.
        double d2 = startAngle + 90.0;
        double num = MathUtil.adyf(d2 + sweepAngle / 2.0);
        float num2 = horizontalRadius * ((float)explosion / 100f);
        float num3 = verticalRadius * ((float)explosion / 100f);
        float dx = num2 * (float)System.Math.Sin(num);
        float dy = (0f - num3) * (float)System.Math.Cos(num);
        System.Drawing.RectangleF rectangleF = SliceBounds(sliceBounds, d2, sweepAngle);
        rectangleF = new System.Drawing.RectangleF(rectangleF.X + offset.X, rectangleF.Y + offset.Y, rectangleF.Width, rectangleF.Height);
        // When the moved slice box, offset by the path, would cross a canvas edge, the shift on
        // that axis is cut to reach the edge exactly and the other component is recomputed from
        // the tangent (dx = -dy·tan, dy = -dx / tan), keeping the bisector direction; if
        // MathUtil.adyp holds for the tangent, dy is kept.
        if (rectangleF.Y + dy < 0f || rectangleF.Bottom + dy > canvasSize.Height)
        {
            dy = ((rectangleF.Y + dy >= 0f) ? (canvasSize.Height - rectangleF.Bottom) : (0f - rectangleF.Y));
            dx = (0f - dy) * (float)System.Math.Tan(num);
        }
        if (rectangleF.X + dx < 0f || rectangleF.Right + dx > canvasSize.Width)
        {
            dx = ((rectangleF.X + dx >= 0f) ? (canvasSize.Width - rectangleF.Right) : (0f - rectangleF.X));
            dy = MathUtil.adyp(System.Math.Tan(num)) ? dy : (0f - dx) / (float)System.Math.Tan(num);
        }
        TransformMatrix obj = new TransformMatrix();
        obj.cdov(dx, dy, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        return obj;
    }

    protected static double[] ComputeSliceAngles(double startAngle, DataPoint[] points, double totalValue, System.Drawing.RectangleF bounds)
    {
        int num = points.Length;
        double[] array = new double[num];
        if (num == 0)
        {
            return array;
        }
        // wqk.evih gives per-unit weights for the bounds, and each slice's angle is the number of
        // weight units needed to reach its cumulative share of totalWeight. With 360 weights of 1
        // and values 1 and 3 (total 4), the first point targets 90 and gets 90, and the second
        // targets 360 and gets 270.
        double[] weights = wqk.evih(startAngle, bounds);
        double totalWeight = 0.0;
        for (int w = 0; w < weights.Length; w++)
        {
            totalWeight += weights[w];
        }
        int i = 0;
        float num2 = 0f;
        double num3 = 0.0;
        double num4 = 0.0;
        for (int j = 0; j < array.Length; j++)
        {
            // Hidden or zero points get 0 and do not add to the running sum.
            if (DataPoint.aamj(points[j]) || MathUtil.adyp(points[j].aamt()))
            {
                array[j] = 0.0;
                continue;
            }
            num2 += System.Math.Abs(points[j].aams());
            double num5 = totalWeight * (num2 / totalValue);
            int k;
            for (k = 0; i + k < weights.Length && !(num3 >= num5); k++)
            {
                num3 += weights[i + k];
            }
            i += k;
            // num6 is the part of the last weight unit that overshoots the target; it is taken
            // from this slice and carried into the next through num4, and the final slice adds it
            // back so the sweeps use whole units.
            double num6 = (num3 - num5) / weights[i - 1];
            num4 += (double)k - num6;
            array[j] = ((j != array.Length - 1) ? num4 : (num4 + num6));
            num4 = num6;
        }
        return array;
    }

    protected static double[] ComputeSeriesAngles(double startAngle, ZenbeMex.Drawing.Charts.ChartSeries series, System.Drawing.RectangleF bounds)
    {
        return ComputeSliceAngles(startAngle, series.fedx().cflj().desd(), series.fedx().cflj().desb(), bounds);
    }

    private void LayoutSlices(RenderOptions options)
    {
        if (MathUtil.adyh(GetSeriesCount()))
        {
            return;
        }
        ComputeRadii();
        float num = 0f;
        int num2 = 1;
        if (IsDoughnut())
        {
            // For a doughnut, the band between the hole and the outer radius is split evenly into
            // one ring per series.
            num = (radiusY - holeBounds.Height / 2f) / (float)GetSeriesCount();
            num2 = GetSeriesCount();
        }
        for (int i = 0; i < num2; i++)
        {
            ZenbeMex.Drawing.Charts.ChartSeries chartSeries = pieGroup.znx()[i];
            double num3 = GetStartAngle();
            wqk sliceRenderer = new wqk(chartSeries, options);
            double[] array = ComputeSeriesAngles(num3, chartSeries, pieBounds);
            DataPoint[] array2 = chartSeries.fedx().cflj().desd();
            float num4 = (float)i * num;
            float num5 = num4;
            // Series i has its outer bounds shrunk by (count - 1 - i) ring widths and its hole
            // grown by i widths: radiusY 100, hole height 50 and 3 series give width 25 and
            // vertical rings 25-50, 50-75 and 75-100. The same width is applied on both axes.
            float num6 = (float)(i + 1 - GetSeriesCount()) * num;
            float num7 = num6;
            System.Drawing.RectangleF rectangleF = System.Drawing.RectangleF.Inflate(pieBounds, num6, num7);
            System.Drawing.RectangleF rectangleF2 = System.Drawing.RectangleF.Inflate(holeBounds, num4, num5);
            for (int j = 0; j < array.Length; j++)
            {
                // Each series starts at the group start angle; slices hidden per DataPoint.aamj
                // get nothing and do not advance it, and aamm() gives the index used for
                // formatting and explosion.
                if (!DataPoint.aamj(array2[j]))
                {
                    int num8 = array2[j].aamm();
                    ZenbeMex.Drawing.Charts.ChartDataPoint chartDataPoint = chartSeries.fedn(num8);
                    TransformMatrix obj = ComputeSliceTransform(num3, array[j], radiusY, radiusX, chartDataPoint.Explosion, options.bmep(), rectangleF, shapePath.cdsg());
                    System.Drawing.RectangleF rectangleF3 = obj.cdov(rectangleF);
                    System.Drawing.RectangleF holeRect = obj.cdov(rectangleF2);
                    AddSlice(sliceRenderer, num3, array[j], rectangleF3, holeRect, num8);
                    SeriesPoints item = SeriesPoints.bxiw(ccqq(), num8, chartSeries, rectangleF3, holeRect, depth, num3, array[j]);
                    ccql(item);
                    num3 += array[j];
                }
            }
        }
    }

    private void AddSlice(wqk sliceRenderer, double startAngle, double sweepAngle, System.Drawing.RectangleF sliceRect, System.Drawing.RectangleF holeRect, int pointIndex)
    {
        // Zero sweeps draw nothing; pieGroup.zoc() selects the overload taking depth, otherwise
        // the one taking the hole rectangle.
        if (!MathUtil.adyp(sweepAngle))
        {
            if (pieGroup.zoc())
            {
                sliceRenderer.evih(depth, startAngle, sweepAngle, sliceRect, pointIndex);
            }
            else
            {
                sliceRenderer.evih(startAngle, sweepAngle, sliceRect, holeRect, pointIndex);
            }
        }
    }

    private void ComputeRadii()
    {
        System.Drawing.PointF center = shapePath.apqa();
        // All three sizes are reduced for the first series' explosion before pieBounds and
        // holeBounds are built, so both rectangles already leave room for it.
        radiusY = ScaleForExplosion(shapePath.cdsn());
        radiusX = ScaleForExplosion(shapePath.cdso());
        depth = ScaleForExplosion(shapePath.cdsr());
        pieBounds = EllipseBounds(center, radiusY, radiusX);
        holeBounds = HoleBounds(center, radiusY, radiusX);
    }

    private System.Drawing.RectangleF HoleBounds(System.Drawing.PointF center, float verticalRadius, float horizontalRadius)
    {
        // Without a doughnut the hole is a zero-size rectangle at the center; otherwise djms() is
        // a percent of each radius, so 50 percent of 100 gives 50.
        System.Drawing.RectangleF result = new System.Drawing.RectangleF(center, System.Drawing.SizeF.Empty);
        if (IsDoughnut())
        {
            pkl doughnutGroup = (pkl)pieGroup;
            float w = verticalRadius * (float)doughnutGroup.djms() / 100f;
            float h = horizontalRadius * (float)doughnutGroup.djms() / 100f;
            result = RectangleFromCenter(center, w, h);
        }
        return result;
    }

    private static System.Drawing.RectangleF SliceBounds(System.Drawing.RectangleF bounds, double startAngle, double sweepAngle)
    {
        // The box starts at the center, which every slice contains, widens to the arc endpoints,
        // then reaches the bounds edge for each axis angle the arc passes: 0 top, 90 right, 180
        // bottom, 270 left. EllipseBuilder gets startAngle - 90, undoing the +90 that
        // ComputeSliceTransform added.
        float num = bounds.X + bounds.Width / 2f;
        float num2 = bounds.Y + bounds.Height / 2f;
        double num3 = startAngle + sweepAngle;
        float num4 = num;
        float num5 = num2;
        float num6 = num;
        float num7 = num2;
        EllipseBuilder ellipse = new EllipseBuilder(bounds, startAngle - 90.0, sweepAngle);
        System.Drawing.PointF startPoint = ellipse.dkkr();
        System.Drawing.PointF endPoint = ellipse.dkks();
        num4 = MathUtil.adye(num4, startPoint.X, endPoint.X);
        num5 = MathUtil.adye(num5, startPoint.Y, endPoint.Y);
        num6 = MathUtil.adyf(num6, startPoint.X, endPoint.X);
        num7 = MathUtil.adyf(num7, startPoint.Y, endPoint.Y);
        if (CrossesAngle(startAngle, num3, 0.0))
        {
            num5 = bounds.Y;
        }
        if (CrossesAngle(startAngle, num3, 90.0))
        {
            num6 = bounds.Right;
        }
        if (CrossesAngle(startAngle, num3, 180.0))
        {
            num7 = bounds.Bottom;
        }
        if (CrossesAngle(startAngle, num3, 270.0))
        {
            num4 = bounds.X;
        }
        return new System.Drawing.RectangleF(num4, num5, num6 - num4, num7 - num5);
    }

    private static bool CrossesAngle(double startAngle, double endAngle, double axisAngle)
    {
        // Normalizes axis - start into [0, 360), treating what adyf judges equal to 360 as 0, then
        // tests whether that axis comes before endAngle: start 80, end 100, axis 90 gives offset
        // 10 and true; start 100, end 120 gives offset 350 and false.
        double offset = ((axisAngle - startAngle) % 360.0 + 360.0) % 360.0;
        if (MathUtil.adyf(offset, 360.0))
        {
            offset = 0.0;
        }
        return startAngle + offset < endAngle;
    }

    private static float MaxAbs(float first, float second)
    {
        return System.Math.Max(System.Math.Abs(first), System.Math.Abs(second));
    }

    protected ZenbeMex.Drawing.Charts.ChartSeries GetFirstSeries()
    {
        // Cached once found; it stays null while the group has no series and is not refreshed if
        // the series list changes later.
        if (firstSeries == null && pieGroup.znx().Count > 0)
        {
            firstSeries = pieGroup.znx()[0];
        }
        return firstSeries;
    }

    protected int GetSeriesCount()
    {
        return pieGroup.znx().Count;
    }

    private bool IsDoughnut()
    {
        return pieGroup.zno() == ChartType.Doughnut;
    }

    private double GetStartAngle()
    {
        // Uses the path's biof() when zoc() holds and biog() is set, otherwise the group's ajkc();
        // 90 is subtracted in both cases.
        return ((pieGroup.zoc() && shapePath.cdsq().biog()) ? shapePath.cdsq().biof() : ((double)pieGroup.ajkc())) - 90.0;
    }
}
