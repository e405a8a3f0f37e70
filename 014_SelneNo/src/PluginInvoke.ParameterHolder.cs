/*
 * Holds an optional count and ratio, each reachable through typed getters and setters and through
 * object-typed accessors.
 */
#region Bridge Class

internal sealed class ParameterHolder : ElementContainer
{
    private int? count;
    private double? ratio;

    public int? GetCount()
    {
        return this.count;
    }

    public void SetCount(int? value)
    {
        this.count = value;
    }

    public double? GetRatio()
    {
        return this.ratio;
    }

    public void SetRatio(double? value)
    {
        this.ratio = value;
    }

    #region Object Accessor Methods

    private object GetCountValue()
    {
        return this.GetCount();
    }

    /// <summary>
    /// A null object clears the count, and a boxed int unboxes to int?, but any other boxed type,
    /// even a long, throws InvalidCastException.
    /// </summary>
    private void SetCountValue(object value)
    {
        this.SetCount((int?)value);
    }

    private object GetRatioValue()
    {
        return this.GetRatio();
    }

    private void SetRatioValue(object value)
    {
        this.SetRatio((double?)value);
    }
    #endregion
}
#endregion
