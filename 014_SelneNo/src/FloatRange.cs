/// <summary>
/// Holds a lower and an upper float bound with plain accessors; nothing checks that the lower bound
/// stays below the upper.
/// </summary>
internal sealed class FloatRange : BrushStyle
{
    private float lowerBound;
    private float upperBound;

    public float GetLowerBound()
    {
        return lowerBound;
    }

    public void SetLowerBound(float value)
    {
        lowerBound = value;
    }

    public float GetUpperBound()
    {
        return upperBound;
    }

    public void SetUpperBound(float value)
    {
        upperBound = value;
    }
}
