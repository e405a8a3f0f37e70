/// <summary>
/// Represents pairs of bounds that a value is checked against.
/// </summary>
internal sealed class BandRange : IRangeCheck, IDocumentItem
{
	private readonly double[] _xValues;
	private readonly double[] _yValues;
	private readonly double _xmax;
	private readonly double _ymax;

	/// <summary>
	/// Initializes a new instance of the <see cref="BandRange"/> class.
	/// </summary>
	/// <param name="xValues">array of x values.</param>
	/// <param name="yValues">array of y values.</param>
	/// <param name="xmax">max x value.</param>
	/// <param name="ymax">max y value.</param>
	public BandRange(double[] xValues, double[] yValues, double xmax, double ymax)
    {
        if (xValues != null)
        {
            _xValues = (double[])xValues.Clone();
        }

        if (yValues != null)
        {
            _yValues = (double[])yValues.Clone();
        }

        _xmax = xmax;
        _ymax = ymax;
    }

	/// <summary>
	/// Gets array of x-values to deal with.
	/// </summary>
	public double[] GetPrimaryBounds()
    {
        return _xValues;
    }

	/// <summary>
	/// Gets array of y-values to deal with.
	/// </summary>
	public double[] GetSecondaryBounds()
    {
        return _yValues;
    }

	/// <summary>
	/// Gets maximum x-value.
	/// </summary>
	public double GetMin()
    {
        return _xmax;
    }

	/// <summary>
	/// Gets maximum y-value.
	/// </summary>
	public double GetMax()
    {
        return _ymax;
    }

    /// <summary>
    /// checks value
    /// </summary>
    /// <param name="value">value to check</param>
    /// <returns>is equal?</returns>
    public bool IsInRange(double value)
    {
        for (int i = 0; _xValues != null && i < _xValues.Length; i++)
        {
            int x = i;
            var y = ++i;
            if (value >= _xValues[x] - ProcessingOptions.GetInstance().GetScale() && value <= _xValues[y] + ProcessingOptions.GetInstance().GetScale() || value <= _xValues[x] + ProcessingOptions.GetInstance().GetScale() && value >= _xValues[y] - ProcessingOptions.GetInstance().GetScale())
            {
                return true;
            }
        }

        for (int i = 0; _yValues != null && i < _yValues.Length; i++)
        {
            int x = i;
            var y = ++i;
            if (value >= _yValues[x] - ProcessingOptions.GetInstance().GetScale() && value <= _yValues[y] + ProcessingOptions.GetInstance().GetScale() || value <= _yValues[x] + ProcessingOptions.GetInstance().GetScale() && value >= _yValues[y] - ProcessingOptions.GetInstance().GetScale())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the value unchanged.
    /// </summary>
    /// <param name="value">value to return</param>
    /// <returns>the value</returns>
    public double Clamp(double value)
    {
        return value;
    }
}
