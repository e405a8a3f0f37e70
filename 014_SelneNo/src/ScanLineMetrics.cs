/// <summary>
/// Stores three integers behind plain getters and setters; each starts at zero, and the class
/// neither validates them nor relates them to one another, so callers must keep any rule between
/// them.
/// </summary>
internal sealed class ScanLineMetrics
{
    #region Fields

    private int firstValue;

    private int secondValue;

    private int thirdValue;
    #endregion

    #region Methods

    public int GetFirstValue()
    {
        return this.firstValue;
    }

    public void SetFirstValue(int value)
    {
        this.firstValue = value;
    }

    public int GetSecondValue()
    {
        return this.secondValue;
    }

    public void SetSecondValue(int value)
    {
        this.secondValue = value;
    }

    public int GetThirdValue()
    {
        return this.thirdValue;
    }

    public void SetThirdValue(int value)
    {
        this.thirdValue = value;
    }
    #endregion
}
