/// <summary>
/// Adds three independent integers to ImageLayerState, each behind its own getter and setter, with
/// no validation and no coupling between them.
/// </summary>
internal sealed class IntTriple : ImageLayerState
{
    private int first;
    private int second;
    private int third;

    public int GetFirst()
    {
        return first;
    }

    public void SetFirst(int value)
    {
        first = value;
    }

    public int GetSecond()
    {
        return second;
    }

    public void SetSecond(int value)
    {
        second = value;
    }

    public int GetThird()
    {
        return third;
    }

    public void SetThird(int value)
    {
        third = value;
    }
}
