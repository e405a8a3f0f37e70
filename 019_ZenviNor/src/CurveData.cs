/// <summary>
/// Holds value pairs with tolerances.
/// </summary>
internal sealed class CurveData : RangeBase, CollectionItem
{
    private readonly double[] xValues;
    private readonly double[] yValues;
    private readonly double xTolerance;
    private readonly double yTolerance;

    /// <summary>
    /// Initializes a new instance of the <see cref="CurveData"/> class.
    /// </summary>
    /// <param name="dataPoints">The data points.</param>
    /// <param name="points">The points.</param>
    /// <param name="distanceX">The distance x.</param>
    /// <param name="distanceY">The distance y.</param>
    public CurveData(double[] dataPoints, double[] points, double distanceX, double distanceY)
    {
        // The arrays are copied, so later changes by the caller do not affect this object. A null
        // argument leaves the field null.
        if (dataPoints != null)
        {
            this.xValues = (double[])dataPoints.Clone();
        }

        if (points != null)
        {
            yValues = (double[])points.Clone();
        }

        xTolerance = distanceX;
        yTolerance = distanceY;
    }

    /// <summary>
    /// Gets the data points.
    /// </summary>
    public double[] GetXValues()
    {
        return this.xValues;
    }

    /// <summary>
    /// Gets the points.
    /// </summary>
    public double[] GetYValues()
    {
        return yValues;
    }

    /// <summary>
    /// Gets the distance X.
    /// </summary>
    /// <returns></returns>
    public double GetXTolerance()
    {
        return this.xTolerance;
    }

    /// <summary>
    /// Gets the distance Y.
    /// </summary>
    public double GetYTolerance()
    {
        return this.yTolerance;
    }

    /// <summary>
    /// Checks whether the value lies within any pair of consecutive points.
    /// </summary>
    /// <param name="wbits">The value.</param>
    /// <returns></returns>
    public bool ContainsValue(double wbits)
    {
        // The values are taken in consecutive pairs (0,1), (2,3) and so on, with the tolerance
        // from CadSettings added on each side, and the pair may be in either order. An odd-length
        // array goes past its end on the last pair, and a null array throws.
        for (int i = 0; i < xValues.Length; i++)
        {
            var j = i;
            var k = ++i;
            if ((wbits >= (this.xValues[j] - CadSettings.GetInstance().GetMinValue()) &&
                wbits <= (this.xValues[k] + CadSettings.GetInstance().GetMinValue())) ||
                (wbits <= (this.xValues[j] + CadSettings.GetInstance().GetMinValue()) &&
                wbits >= (this.xValues[k] - CadSettings.GetInstance().GetMinValue())))
                return true;
        }

        for (int i = 0; i < yValues.Length; i++)
        {
            var j = i;
            var k = ++i;
            if ((wbits >= (this.yValues[j] - CadSettings.GetInstance().GetMinValue()) &&
                wbits <= (this.yValues[k] + CadSettings.GetInstance().GetMinValue())) ||
                (wbits <= (this.yValues[j] + CadSettings.GetInstance().GetMinValue()) &&
                wbits >= (this.yValues[k] - CadSettings.GetInstance().GetMinValue())))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the value unchanged.
    /// </summary>
    /// <param name="b">The value.</param>
    /// <returns></returns>
    public double Snap(double b)
    {
        // Returns b unchanged; the tolerances are not used.
        var result = b;
        return result;
    }
}
