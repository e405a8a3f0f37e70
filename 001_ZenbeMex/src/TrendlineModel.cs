/*
 * Computes a chart trendline for one series. It builds a table of x positions, transforms the
 * series' points to suit the trend kind, fits coefficients by least squares, and evaluates the fit
 * into a fit table and a list of drawable points. Results are cached in fields. GetDataTable,
 * GetFitTable and GetTrendPoints run Calculate when their field is null, and Calculate makes sure
 * the data table exists before fitting, because the fit reads its size and index mode. Settings
 * such as trend type, offset, forecast and intercept live in a ChartSeriesFormat and are reached
 * through typed accessors.
 */
using ZenbeMex.Drawing.Charts;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TrendlineModel : BaseEntity
{
    /// <summary>
    /// A column vector produced by FitLeastSquares, with entry 0 as the constant term. For
    /// Exponential and Power, entry 0 holds the log of the factor.
    /// </summary>
    private double[][] coefficients;

    [ZenbeMex.XAttr.xzi]
    private ChartSeries series;

    /// <summary>
    /// The x positions at which the trend is evaluated, built once by BuildDataTable.
    /// </summary>
    private ParagraphFormatState dataTable;

    /// <summary>
    /// Fitted values, one per data position plus one per midpoint. For moving averages this is the
    /// series' own fedx() table.
    /// </summary>
    private ParagraphFormatState fitTable;

    /// <summary>
    /// Source points after the per-kind log transform and duplicate averaging. FitWithIntercept can
    /// append to this collection and overwrite its values.
    /// </summary>
    private PointFCollection transformedPoints;

    private PointFCollection trendPoints;

    private ChartSeriesFormat properties = new ChartSeriesFormat();

    /// <summary>
    /// minValue and maxValue start at opposite extremes and are only widened by UpdateRange, never
    /// reset. BuildIndexedDataTable also advances maxValue.
    /// </summary>
    private double minValue = double.MaxValue;

    private double maxValue = double.MinValue;

    public TrendlineModel()
    {
    }

    internal TrendlineModel CloneSeries()
    {
        // MemberwiseClone shares coefficients, transformedPoints and series with the original.
        // Only the property store is replaced, and the data table, fit table and trend points are
        // cleared so they are recomputed.
        TrendlineModel clone = (TrendlineModel)MemberwiseClone();
        clone.properties = properties.ckak();
        clone.dataTable = null;
        clone.fitTable = null;
        clone.trendPoints = null;
        return clone;
    }

    internal void SetSeries(ChartSeries value)
    {
        series = value;
    }

    private void Calculate()
    {
        // series must be set before this runs. An unknown trend kind throws ArgumentException.
        BuildDataTable();
        switch (TrendType())
        {
            case TrendKind.Exponential:
                FitExponential();
                break;
            case TrendKind.Logarithmic:
                FitLogarithmic();
                break;
            case TrendKind.MovingAverage:
                FitMovingAverage();
                break;
            case TrendKind.Linear:
            case TrendKind.Polynomial:
                FitPolynomial();
                break;
            case TrendKind.Power:
                FitPower();
                break;
            default:
                throw new System.ArgumentException(jqq.cgza(1247163430));
        }
    }

    /// <summary>
    /// Returns true when every consecutive pair of feds() points passes MathUtil.adye on aamt(),
    /// and also for zero or one point. CanFit rejects series for which this is true.
    /// </summary>
    private bool HasEqualValues()
    {
        DataPoint previous = null;
        foreach (DataPoint point in series.feds())
        {
            if (previous != null && !MathUtil.adye(point.aamt(), previous.aamt()))
            {
                return false;
            }

            previous = point;
        }

        return true;
    }

    private void BuildDataTable()
    {
        // A table that is already built is kept. Text axes copy categories, series whose fedw()
        // has tab stops get index positions, and all others get numeric positions padded for
        // offset and forecast.
        if (dataTable != null)
        {
            return;
        }

        dataTable = new ParagraphFormatState(new ChartSeriesHolder());
        dataTable.cfli(new NodeCollection2(GetXAxisKind()));
        if (GetXAxisKind() == AxisKind2.Text || GetXAxisKind() == AxisKind2.MultiLevelText)
        {
            CopyCategoryDataTable();
        }
        else if (series.fedw().HasTabStops())
        {
            BuildIndexedDataTable();
        }
        else
        {
            BuildNumericDataTable();
        }
    }

    /// <summary>
    /// Adds a GridTick for each feds() point that DataPoint.aamj does not reject, numbering from
    /// startIndex without gaps. Each tick uses the point's own format when the point is a GridTick,
    /// and the series default otherwise. The next free index is returned: startIndex 3 with four
    /// points, one of them rejected, yields 3, 4 and 5 and returns 6.
    /// </summary>
    private int AddSourcePoints(int startIndex)
    {
        int i;
        int nextIndex = startIndex;
        string defaultFormat = series.fedw().cflj().desq();
        for (i = 0; i < GetPoints().Length; i++)
        {
            DataPoint point = GetPoints()[i];
            if (!DataPoint.aamj(point))
            {
                GridTick tick = GetPoints()[i] as GridTick;
                string format = tick == null ? defaultFormat : tick.cxmc();
                dataTable.cflj().desa((DataPoint)new GridTick(nextIndex, point.aamt(), format));
                nextIndex++;
            }
        }

        return nextIndex;
    }

    /// <summary>
    /// Pads the source positions with BoundaryTicks one step apart. Padding goes back from minValue
    /// - Offset() and forward from maxValue to maxValue + ForwardForecast(), where step is the
    /// value range divided by fedn(). With min 0, max 10, fedn() 5 and offset 4, step is 2, and
    /// ticks at -4 and -2 come before the source points. Tick values pass through float.
    /// </summary>
    private void BuildNumericDataTable()
    {
        UpdateRange();
        int index = 0;
        double step = (maxValue - minValue) / series.fedn();
        double start = minValue - Offset();
        double end = maxValue + ForwardForecast();
        if (TrendType() == TrendKind.Power || TrendType() == TrendKind.Logarithmic)
        {
            // Power and logarithmic fits take the log of x, so a negative start is moved to 0 and
            // the end is moved by the same amount: start -2 and end 12 become start 0 and end 14.
            if (start < 0.0)
            {
                end += System.Math.Abs(start);
                start = 0.0;
            }
        }

        double current = start;
        // Both padding loops are guarded by MathUtil.adyp(step), because with a step of 0 current
        // would never reach its limit.
        if (!MathUtil.adyp(step))
        {
            while (current < minValue)
            {
                dataTable.cflj().desa((DataPoint)new BoundaryTick(index, (double)(float)current));
                index++;
                current += step;
            }
        }

        index = AddSourcePoints(index);
        if (!MathUtil.adyp(step))
        {
            // Forward padding starts at maxValue itself. The extra clause lets a tick land exactly
            // on end when a forecast is set: with max 10, step 2 and forecast 4, ticks go at 10,
            // 12 and 14.
            for (current = maxValue; current < end || (!MathUtil.adyp(ForwardForecast()) && MathUtil.adye(current, end)); current += step)
            {
                dataTable.cflj().desa((DataPoint)new BoundaryTick(index, (double)(float)current));
                index++;
            }
        }

        // desd receives the total number of ticks added.
        dataTable.cflj().desd(index);
    }

    private void UpdateRange()
    {
        // Widens the range with aamt() of every fedw() point that DataPoint.aamj does not reject.
        // If every point is rejected, the fields keep their initial extremes.
        for (int i = 0; i < series.fedn(); i++)
        {
            DataPoint point = series.fedw().cfli(i);
            if (!DataPoint.aamj(point))
            {
                minValue = System.Math.Min(minValue, point.aamt());
                maxValue = System.Math.Max(maxValue, point.aamt());
            }
        }
    }

    private void BuildIndexedDataTable()
    {
        // fedw() must have tab stops; otherwise this throws ArgumentException.
        if (!series.fedw().HasTabStops())
        {
            throw new System.ArgumentException(jqq.cgza(1247259212));
        }

        UpdateRange();
        int count = AddSourcePoints(0);
        string format = series.fedw().cflj().desq();
        dataTable.cflj().desd(count + MathUtil.adym(ForwardForecast()));
        // Ticks continue the values upward by the value range divided by count until desm() is
        // reached, advancing maxValue itself. With min 2, max 10 and 4 points, step is 2; if
        // desm() reports 6, ticks at 12 and 14 get indices 4 and 5.
        double step = (maxValue - minValue) / count;
        int index = count;
        while (index < dataTable.cflj().desm())
        {
            maxValue += step;
            dataTable.cflj().desa((DataPoint)new GridTick(index, maxValue, format));
            index++;
        }
    }

    private void CopyCategoryDataTable()
    {
        // The axis must be text or multi-level text. Each fedw() point's aaml() is copied in
        // order, then fedn() plus MathUtil.adym(ForwardForecast()) goes to desd.
        if (GetXAxisKind() != AxisKind2.Text && GetXAxisKind() != AxisKind2.MultiLevelText)
        {
            throw new System.ArgumentException(jqq.cgza(1247259180));
        }

        for (int i = 0; i < series.fedn(); i++)
        {
            dataTable.cflj().desa(series.fedw().cfli(i).aaml());
        }

        dataTable.cflj().desd(series.fedn() + MathUtil.adym(ForwardForecast()));
    }

    private void BuildTransformedPoints()
    {
        PointFCollection points = new PointFCollection();
        // previousX starts as NaN, which equals nothing, so the first point always opens a new
        // run.
        float previousX = float.NaN;
        float sum = float.NaN;
        int count = 1;
        for (int j = 0; j < GetPoints().Length; j++)
        {
            DataPoint xPoint = GetPoints()[j];
            if (DataPoint.aamj(xPoint))
            {
                continue;
            }

            // The y value comes from fedx() at the x point's aamm(). A pair is skipped when either
            // side is rejected by DataPoint.aamj.
            DataPoint yPoint = series.fedx().cfli(xPoint.aamm());
            if (DataPoint.aamj(yPoint))
            {
                continue;
            }

            // With tab stops, x is the 1-based position j + 1, counted over all feds() points
            // including skipped ones. This matches the 1-based positions that BuildFitTable
            // evaluates at.
            float x = (GetDataTable().HasTabStops() ? (j + 1) : xPoint.aams());
            float y = yPoint.aams();
            TrendKind kind = TrendType();
            System.Drawing.PointF value = default(System.Drawing.PointF);
            // Exponential takes ln y, Logarithmic takes ln x, and Power takes both. Math.Log gives
            // NaN for negative input and negative infinity for 0, which is why CanFit wants a
            // positive first x for Power and Logarithmic.
            switch (kind)
            {
                case TrendKind.Exponential:
                    value = new PointF(x, (float)System.Math.Log(y));
                    break;
                case TrendKind.Logarithmic:
                    value = new PointF((float)System.Math.Log(x), y);
                    break;
                case TrendKind.Linear:
                case TrendKind.MovingAverage:
                case TrendKind.Polynomial:
                    // Consecutive points with the same x form a run. When x changes, each earlier
                    // point at the run's x gets the run's mean y: x 1, 1, 1 with y 2, 4, 6
                    // followed by x 2 leaves three points at (1, 4). A run that ends the list is
                    // left as is, because averaging only happens on a change of x.
                    if (previousX == x)
                    {
                        sum += y;
                        count++;
                    }
                    else
                    {
                        if (count > 1)
                        {
                            ReplaceY(points, previousX, sum / (float)count);
                        }

                        count = 1;
                        sum = y;
                    }

                    value = new PointF(x, y);
                    break;
                case TrendKind.Power:
                    value = new PointF((float)System.Math.Log(x), (float)System.Math.Log(y));
                    break;
                default:
                    throw new System.ArgumentException(jqq.cgza(1247163430));
            }

            previousX = x;
            points.Add(value);
        }

        transformedPoints = points;
    }

    private static void ReplaceY(PointFCollection points, float x, float y)
    {
        // Sets y on every point whose X matches x under MathUtil.adye.
        for (int i = 0; i < points.Count(); i++)
        {
            if (MathUtil.adye(points[i].X, x))
            {
                points[i] = new PointF(x, y);
            }
        }
    }

    private void FitPolynomial()
    {
        // The requested order is used only when it is below the point count; otherwise the degree
        // drops to count - 1, but not below 2. Order 4 with 3 points gives degree 2. Linear always
        // uses degree 1, and degree d means d + 1 coefficients.
        int degree = ((PolynomialOrder() < GetTransformedPoints().Count()) ? PolynomialOrder() : System.Math.Max(2, GetTransformedPoints().Count() - 1));
        if (TrendType() == TrendKind.Linear)
        {
            degree = 1;
        }

        coefficients = FitWithIntercept(GetTransformedPoints(), degree + 1, Intercept());
        BuildFitTable(degree);
    }

    private void FitPower()
    {
        // Power points are already log-log, so the same straight-line fit as Logarithmic gives the
        // log of the factor and the exponent. Neither of these fits applies Intercept().
        FitLogarithmic();
    }

    private void FitLogarithmic()
    {
        coefficients = FitLeastSquares(GetTransformedPoints(), 2);
        BuildFitTable(0);
    }

    private void FitExponential()
    {
        // The all-zero 2 x 1 vector is kept when MathUtil.adyp(Intercept()) holds, and Evaluate
        // then returns 0 for that case too. Otherwise the intercept is forced in log space. A NaN
        // intercept is passed on as NaN, which makes FitWithIntercept do a plain fit.
        coefficients = CreateMatrix(2, 1);
        if (!MathUtil.adyp(Intercept()))
        {
            double logYIntersection = (double.IsNaN(Intercept()) ? double.NaN : System.Math.Log(Intercept()));
            coefficients = FitWithIntercept(GetTransformedPoints(), 2, logYIntersection);
        }

        BuildFitTable(0);
    }

    private void FitMovingAverage()
    {
        // No fit is computed here. The fit table is the series' fedx() table, and the trend points
        // are the transformed-points collection object itself.
        fitTable = series.fedx();
        trendPoints = GetTransformedPoints();
    }

    private void BuildFitTable(int degree)
    {
        // Evaluates the fit at each sorted data position and at the midpoint to the next one, so n
        // positions give at most 2n - 1 points: 5 positions give 9. In index mode the positions
        // are 1, 1.5, 2 and so on; otherwise they are the points' aams() values and the means of
        // neighbours. degree matters only to Linear and Polynomial.
        int count = dataTable.cflj().desm() * 2 - 1;
        fitTable = new ParagraphFormatState(new ChartSeriesHolder());
        fitTable.cfli(new NodeCollection2(AxisKind2.Numeric));
        fitTable.cflk().SetSegmentCount(count);
        bool useIndices = dataTable.HasTabStops();
        trendPoints = new PointFCollection(count);
        DataPoint[] points = dataTable.cflj().desd();
        Array.Sort(points);
        for (int i = 0; i < points.Length; i++)
        {
            DataPoint point = points[i];
            if (!DataPoint.aamj(point))
            {
                float x = (useIndices ? ((float)(i + 1)) : point.aams());
                AddFitPoint(x, coefficients, degree);
                if (i < points.Length - 1)
                {
                    DataPoint next = points[i + 1];
                    x = (useIndices ? ((float)i + 1.5f) : ((point.aams() + next.aams()) / 2f));
                    AddFitPoint(x, coefficients, degree);
                }
            }
        }
    }

    private void AddFitPoint(float x, double[][] matrix, int degree)
    {
        float y = Evaluate(x, matrix, degree);
        // The GridTick index is trendPoints.Count() before the add, so fit-table indices line up
        // with positions in trendPoints.
        fitTable.cflj().desa((DataPoint)new GridTick(trendPoints.Count(), (double)y));
        trendPoints.Add(new PointF(x, y));
    }

    private float Evaluate(float x, double[][] matrix, int degree)
    {
        // Polynomial is the sum of c_j times x^j, so c = [1, 2, 3] at x 2 gives 1 + 4 + 12 = 17.
        // Logarithmic is c1 ln x + c0, Exponential is e^c0 e^(c1 x), and Power is e^c0 x^c1. When
        // MathUtil.adyg(x) holds, Logarithmic returns 0.9 times c0 and Power returns 1.2 times
        // e^c0.
        switch (TrendType())
        {
            case TrendKind.Linear:
            case TrendKind.Polynomial:
                {
                    float sum = 0f;
                    for (int j = 0; j < degree + 1; j++)
                    {
                        sum += (float)(matrix[j][0] * System.Math.Pow(x, j));
                    }

                    return sum;
                }
            case TrendKind.Logarithmic:
                {
                    double slope = matrix[1][0];
                    double offset = matrix[0][0];
                    if (!MathUtil.adyg(x))
                    {
                        return (float)(slope * System.Math.Log(x) + offset);
                    }

                    return (float)offset * 0.9f;
                }
            case TrendKind.Exponential:
                {
                    double factor = (MathUtil.adyp(Intercept()) ? 0.0 : System.Math.Exp(matrix[0][0]));
                    double rate = (MathUtil.adyp(Intercept()) ? 0.0 : matrix[1][0]);
                    return (float)(factor * System.Math.Exp(rate * (double)x));
                }
            case TrendKind.Power:
                {
                    double factor = System.Math.Exp(matrix[0][0]);
                    double exponent = matrix[1][0];
                    if (!MathUtil.adyg(x))
                    {
                        return (float)(factor * System.Math.Pow(x, exponent));
                    }

                    return (float)factor * 1.2f;
                }
            default:
                throw new System.ArgumentException(jqq.cgza(1247163430));
        }
    }

    private static double[][] FitWithIntercept(PointFCollection points, int size, double intercept)
    {
        // Forces the constant term toward intercept. After a plain fit, the point (0, intercept)
        // is appended, every other point's y is replaced by the current fit's value, and the fit
        // is redone. This repeats until MathUtil.adyf puts result[0][0] within tolerance of
        // intercept or 100001 passes have run. Entry 0 is then set to intercept exactly. The
        // passed collection itself gains the extra point and the new y values.
        double[][] result = FitLeastSquares(points, size);
        if (double.IsNaN(intercept))
        {
            return result;
        }

        double current = result[0][0];
        double tolerance = GetYRange(points);
        double maxIterations = 100000.0;
        // The tolerance is the y range over 100000, at least double.Epsilon: a range of 50 gives
        // 0.0005.
        tolerance /= maxIterations;
        tolerance = System.Math.Max(double.Epsilon, tolerance);
        points.Add(new PointF(0f, (float)intercept));
        for (int i = 0; !MathUtil.adyf(current, intercept, tolerance) && i <= maxIterations; i++)
        {
            for (int j = 0; j < points.Count() - 1; j++)
            {
                float x = points[j].X;
                float y = 0f;
                for (int k = 0; k < size; k++)
                {
                    y += (float)(result[k][0] * System.Math.Pow(x, k));
                }

                points[j] = new PointF(x, y);
            }

            result = FitLeastSquares(points, size);
            current = result[0][0];
        }

        result[0][0] = intercept;
        return result;
    }

    private static double GetYRange(PointFCollection points)
    {
        // max and min both start at 0, so the range always spans zero: y values 5 through 9 give
        // 9, not 4.
        double max = 0.0;
        double min = 0.0;
        for (int i = 0; i < points.Count(); i++)
        {
            PointF pointF = points[i];
            max = System.Math.Max(pointF.Y, max);
            min = System.Math.Min(pointF.Y, min);
        }

        return max - min;
    }

    private static double[][] FitLeastSquares(PointFCollection points, int size)
    {
        // Solves the normal equations as the inverse of (XᵀX) times Xᵀy, giving a size x 1 column
        // with the constant term first. With no points, Transpose reads a missing row and throws.
        double[][] b = BuildDesignMatrix(points, size);
        double[][] yVector = BuildYVector(points);
        double[][] transposed = Transpose(b);
        double[][] a = Invert(Multiply(transposed, b));
        double[][] b2 = Multiply(transposed, yVector);
        return Multiply(a, b2);
    }

    private static double[][] BuildDesignMatrix(PointFCollection points, int size)
    {
        double[][] array = CreateMatrix(points.Count(), size);
        for (int i = 0; i < points.Count(); i++)
        {
            for (int j = 0; j < size; j++)
            {
                // Row i is 1, x, x² and so on up to x^(size-1). Math.Pow(0, 0) is 1, so the first
                // column is all ones.
                array[i][j] = System.Math.Pow(points[i].X, j);
            }
        }

        return array;
    }

    private static double[][] BuildYVector(PointFCollection points)
    {
        double[][] array = CreateMatrix(points.Count(), 1);
        for (int i = 0; i < points.Count(); i++)
        {
            array[i][0] = points[i].Y;
        }

        return array;
    }

    private static double[][] CreateMatrix(int rows, int columns)
    {
        // The jagged array starts as zeros, and Multiply relies on that when it accumulates sums.
        double[][] array = new double[rows][];
        for (int i = 0; i < rows; i++)
        {
            array[i] = new double[columns];
        }

        return array;
    }

    private static double[][] CreateIdentity(int size)
    {
        int height = size;
        double[][] array = CreateMatrix(size, height);
        for (int i = 0; i < size; i++)
        {
            array[i][i] = 1.0;
        }

        return array;
    }

    private static double[][] Transpose(double[][] matrix)
    {
        // The column count comes from matrix[0], so an empty matrix throws
        // IndexOutOfRangeException.
        double[][] array = CreateMatrix(matrix[0].Length, matrix.Length);
        for (int i = 0; i < matrix.Length; i++)
        {
            for (int j = 0; j < matrix[0].Length; j++)
            {
                array[j][i] = matrix[i][j];
            }
        }

        return array;
    }

    private static double[][] Multiply(double[][] left, double[][] right)
    {
        // left's column count must equal right's row count, because the inner loop runs over
        // right.Length.
        double[][] array = CreateMatrix(left.Length, right[0].Length);
        for (int i = 0; i < array.Length; i++)
        {
            for (int j = 0; j < array[0].Length; j++)
            {
                for (int k = 0; k < right.Length; k++)
                {
                    array[i][j] += left[i][k] * right[k][j];
                }
            }
        }

        return array;
    }

    private static double[][] Invert(double[][] matrix)
    {
        // Gauss-Jordan inversion that overwrites the input matrix while applying row operations to
        // an identity, which becomes the result: [[2, 0], [0, 4]] gives [[0.5, 0], [0, 0.25]].
        double[][] array = CreateIdentity(matrix.Length);
        for (int i = 0; i < matrix.Length; i++)
        {
            double pivot = 0.0;
            // While the diagonal entry satisfies MathUtil.adyp, rows are added into row i until it
            // no longer does.
            while (MathUtil.adyp(pivot))
            {
                pivot = matrix[i][i];
                if (!MathUtil.adyp(pivot))
                {
                    continue;
                }

                for (int j = 0; j < matrix.Length; j++)
                {
                    if (!MathUtil.adyp(matrix[i][i]))
                    {
                        continue;
                    }

                    for (int column = 0; column < matrix.Length; column++)
                    {
                        matrix[i][column] = matrix[i][column] + matrix[j][column];
                    }
                }
            }

            // Dividing row i by the pivot brings matrix[i][i] to 1, so the factor below is in
            // effect matrix[l][i].
            for (int k = 0; k < matrix.Length; k++)
            {
                matrix[i][k] = matrix[i][k] / pivot;
                array[i][k] = array[i][k] / pivot;
            }

            // Column i is cleared from every other row in both arrays.
            for (int l = 0; l < matrix.Length; l++)
            {
                if (l == i)
                {
                    continue;
                }

                double factor = matrix[l][i] / matrix[i][i];
                for (int m = 0; m < matrix[0].Length; m++)
                {
                    matrix[l][m] = matrix[l][m] - factor * matrix[i][m];
                    array[l][m] = array[l][m] - factor * array[i][m];
                }
            }
        }

        return array;
    }

    public override StringKeyedDictionary<DocumentEntry> aybg()
    {
        // Extensions and every accessor below keep their values in properties under a coi key and
        // cast the stored object on read.
        return (StringKeyedDictionary<DocumentEntry>)properties.ckak(coi.Extensions);
    }

    public override void aybg(StringKeyedDictionary<DocumentEntry> value)
    {
        properties.ckak(coi.Extensions, value);
    }

    internal double Offset()
    {
        return (double)properties.ckak(coi.Offset);
    }

    internal void SetOffset(double value)
    {
        properties.ckak(coi.Offset, value);
    }

    internal bool ShowEquation()
    {
        return (bool)properties.ckak(coi.ShowEquation);
    }

    internal void SetShowEquation(bool value)
    {
        properties.ckak(coi.ShowEquation, value);
    }

    internal bool ShowRSquared()
    {
        return (bool)properties.ckak(coi.ShowRSquared);
    }

    internal void SetShowRSquared(bool value)
    {
        properties.ckak(coi.ShowRSquared, value);
    }

    internal double ForwardForecast()
    {
        return (double)properties.ckak(coi.ForwardForecast);
    }

    internal void SetForwardForecast(double value)
    {
        properties.ckak(coi.ForwardForecast, value);
    }

    internal double Intercept()
    {
        return (double)properties.ckak(coi.Intercept);
    }

    internal void SetIntercept(double value)
    {
        properties.ckak(coi.Intercept, value);
    }

    internal string Name()
    {
        return (string)properties.ckak(coi.Name);
    }

    internal void SetName(string value)
    {
        properties.ckak(coi.Name, value);
    }

    internal int PolynomialOrder()
    {
        return (int)properties.ckak(coi.PolynomialOrder);
    }

    internal void SetPolynomialOrder(int value)
    {
        // Values outside 2 to 6 are ignored and the earlier order is kept.
        if (value >= 2 && value <= 6)
        {
            properties.ckak(coi.PolynomialOrder, value);
        }
    }

    internal int MovingPeriod()
    {
        return (int)properties.ckak(coi.MovingPeriod);
    }

    internal void SetMovingPeriod(int value)
    {
        // Values outside 2 to 255 are ignored.
        if (value >= 2 && value <= byte.MaxValue)
        {
            properties.ckak(coi.MovingPeriod, value);
        }
    }

    internal ChartFrame Format()
    {
        // When nothing is stored, a new ChartFrame is stored first, then whatever the store holds
        // is returned.
        if (properties.ckak(coi.Format) == null)
        {
            properties.ckak(coi.Format, new ChartFrame());
        }

        return (ChartFrame)properties.ckak(coi.Format);
    }

    internal ChartTitleData LineFormat()
    {
        return (ChartTitleData)properties.ckak(coi.LineFormat);
    }

    internal void SetLineFormat(ChartTitleData value)
    {
        properties.ckak(coi.LineFormat, value);
    }

    internal TrendKind TrendType()
    {
        return (TrendKind)properties.ckak(coi.TrendType);
    }

    internal void SetTrendType(TrendKind value)
    {
        properties.ckak(coi.TrendType, value);
    }

    internal ChartSeriesFormat GetPropertyStore()
    {
        return properties;
    }

    private PointFCollection GetTransformedPoints()
    {
        // Built on first use and reused afterwards; FitWithIntercept may have changed it since.
        if (transformedPoints == null)
        {
            BuildTransformedPoints();
        }

        return transformedPoints;
    }

    internal ParagraphFormatState GetDataTable()
    {
        // Reading any of the three results while its field is null runs a full Calculate, which
        // also rebuilds the fit table and trend points.
        if (dataTable == null)
        {
            Calculate();
        }

        return dataTable;
    }

    internal ParagraphFormatState GetFitTable()
    {
        if (fitTable == null)
        {
            Calculate();
        }

        return fitTable;
    }

    internal PointFCollection GetTrendPoints()
    {
        if (trendPoints == null)
        {
            Calculate();
        }

        return trendPoints;
    }

    internal bool CanFit()
    {
        // Returns true only with more than one point, deso() above 0 on the fedx() table, and
        // feds() values that are not all equal. Power and Logarithmic also need the first point's
        // aams() above 0, because those fits take log x. Values 1, 1 fail; 0, 2, 3 fail for Power
        // but pass for Linear.
        if (GetPoints().Length > 1 && series.fedx().cflj().deso() > 0 && !HasEqualValues())
        {
            if (TrendType() != TrendKind.Power && TrendType() != TrendKind.Logarithmic)
            {
                return true;
            }

            return GetPoints()[0].aams() > 0f;
        }

        return false;
    }

    internal double[][] GetCoefficients()
    {
        return coefficients;
    }

    internal ChartSeries GetSeries()
    {
        return series;
    }

    private AxisKind2 GetXAxisKind()
    {
        // Falls back to Text when fedw() has no cflj(), which sends BuildDataTable down the
        // category copy path.
        if (series.fedw().cflj() != null)
        {
            return series.fedw().cflj().desr();
        }

        return AxisKind2.Text;
    }

    private DataPoint[] GetPoints()
    {
        return series.feds();
    }
}
