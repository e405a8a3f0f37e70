/// <summary>
/// Implements a set of value ranges, each between two positions, checked with a tolerance.
/// </summary>
internal sealed class ValueRanges : IRangeMapper, IRangeSet
{
    private readonly double[] _values;
    private readonly double[] _valuesIndefinite;
    private readonly double _min;
    private readonly double _max;
    
    /// <summary>
    /// The arrays are cloned, so later edits to the caller's arrays have no effect here; a null
    /// argument leaves the field null. The getters return the internal arrays themselves.
    /// </summary>
    public ValueRanges(double[] values, double[] valuesIndefinite, double min, double max)
    {
        if (values != null)
            this._values = (double[])values.Clone();
        if (valuesIndefinite != null)
            this._valuesIndefinite = (double[])valuesIndefinite.Clone();
        this._min = min;
        this._max = max;
    }
    
    public double[] GetFirstRange()
    {
        return _values;
    }
    
    public double[] GetSecondRange()
    {
        return _valuesIndefinite;
    }
    
    public double GetMinimum()
    {
        return _min;
    }
    
    public double GetMaximum()
    {
        return _max;
    }
    
    /// <summary>
    /// Each consecutive pair in either array is a range in either order, widened by the smoothing
    /// on both ends. For example, pair (10,4) with smoothing 1 accepts 3 through 11. Each array
    /// must hold an even count; a null array holds no ranges.
    /// </summary>
    public bool IsInRange(double value)
    {
        for (int i = 0; _values != null && i < _values.Length; i += 2)
        {
            int j = i + 1;
            if ((value >= _values[i] - AutoMaskingDefaults.GetInstance().GetSmoothing() && value <= _values[j] + AutoMaskingDefaults.GetInstance().GetSmoothing()) || (value <= _values[i] + AutoMaskingDefaults.GetInstance().GetSmoothing() && value >= _values[j] - AutoMaskingDefaults.GetInstance().GetSmoothing()))
                return true;
        }
        for (int l = 0; _valuesIndefinite != null && l < _valuesIndefinite.Length; l += 2)
        {
            int n = l + 1;
            if ((value >= _valuesIndefinite[l] - AutoMaskingDefaults.GetInstance().GetSmoothing() && value <= _valuesIndefinite[n] + AutoMaskingDefaults.GetInstance().GetSmoothing()) || (value <= _valuesIndefinite[l] + AutoMaskingDefaults.GetInstance().GetSmoothing() && value >= _valuesIndefinite[n] - AutoMaskingDefaults.GetInstance().GetSmoothing()))
                return true;
        }
        return false;
    }
    
    public double Normalize(double value)
    {
        double nextValue = value;
        return nextValue;
    }
}
