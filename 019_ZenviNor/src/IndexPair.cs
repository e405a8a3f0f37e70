/// <summary>
/// Mutable holder for two integer indices behind getter and setter pairs; both start at 0 and
/// accept any value.
/// </summary>
internal sealed class IndexPair
{
    private int firstIndex;
    private int secondIndex;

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
}
