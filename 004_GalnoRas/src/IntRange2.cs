/// <summary>
/// Stores a start and an end value set once by the constructor. They can be read but not changed
/// afterwards, and their order is not checked.
/// </summary>
sealed class IntRange2
{
    private int start;
    private int end;

    public IntRange2(int startValue, int endValue)
    {
        SetStart(startValue);
        SetEnd(endValue);
    }

    public int GetStart()
    {
        return start;
    }

    private void SetStart(int value)
    {
        start = value;
    }

    public int GetEnd()
    {
        return end;
    }

    private void SetEnd(int value)
    {
        end = value;
    }
}
