/// <summary>
/// Holds three integer indices behind plain getters and setters; nothing checks their range, and
/// each reads 0 until set, since C# int fields default to zero.
/// </summary>
internal sealed class DimensionIndices : ContextBase
{
    private int firstIndex;

    private int secondIndex;

    private int thirdIndex;

    public int GetFirstIndex()
    {
        return firstIndex;
    }

    public void SetFirstIndex(int value)
    {
        firstIndex = value;
    }

    public int GetSecondIndex()
    {
        return secondIndex;
    }

    public void SetSecondIndex(int value)
    {
        secondIndex = value;
    }

    public int GetThirdIndex()
    {
        return thirdIndex;
    }

    public void SetThirdIndex(int value)
    {
        thirdIndex = value;
    }
}
