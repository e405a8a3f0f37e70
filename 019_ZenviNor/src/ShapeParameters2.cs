/// <summary>
/// Holds one distance tolerance as a double and four integer error figures, set through the
/// constructor and readable or replaceable later through get/set pairs.
/// </summary>
internal sealed class ShapeParameters2
{
    /// <summary>
    /// The only non-integer figure; it is stored exactly as given, including zero, negative or NaN
    /// values.
    /// </summary>
    private double distanceError;

    private int countError;

    private int transactionError;

    private int runtimeError;

    private int otherError;

    /// <summary>
    /// Every argument goes through its setter, so construction and later updates store values the
    /// same way, with no range check or clamping.
    /// </summary>
    public ShapeParameters2(double DistanceError, int CountError, int TransactionError, int RuntimeError, int OtherError)
    {
        SetDistanceError(DistanceError);
        SetCountError(CountError);
        SetTransactionError(TransactionError);
        SetRuntimeError(RuntimeError);
        SetOtherError(OtherError);
    }

    public double GetDistanceError()
    {
        return distanceError;
    }

    public void SetDistanceError(double value)
    {
        distanceError = value;
    }

    public int GetCountError()
    {
        return countError;
    }

    public void SetCountError(int value)
    {
        countError = value;
    }

    public int GetTransactionError()
    {
        return transactionError;
    }

    public void SetTransactionError(int value)
    {
        transactionError = value;
    }

    public int GetRuntimeError()
    {
        return runtimeError;
    }

    public void SetRuntimeError(int value)
    {
        runtimeError = value;
    }

    public int GetOtherError()
    {
        return otherError;
    }

    public void SetOtherError(int value)
    {
        otherError = value;
    }
}
