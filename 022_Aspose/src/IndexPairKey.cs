/// <summary>
/// Holds two ints that are fixed at construction, and joins them into a string key with a separator
/// taken from StringTable.
/// </summary>
internal sealed class IndexPairKey : TextBase
{
    private int firstIndex;
    private int secondIndex;

    public IndexPairKey(int firstIndex, int secondIndex)
    {
        SetFirstIndex(firstIndex);
        SetSecondIndex(secondIndex);
    }

    public int GetFirstIndex()
    {
        return firstIndex;
    }

    private void SetFirstIndex(int value)
    {
        firstIndex = value;
    }

    public int GetSecondIndex()
    {
        return secondIndex;
    }

    private void SetSecondIndex(int value)
    {
        secondIndex = value;
    }

    /// <summary>
    /// For (3, 0), the key is "3", then the separator, then "0".
    /// </summary>
    public string ToKey()
    {
        int first = GetFirstIndex();
        return first.ToString() + StringTable.DecodeString(2109491798) + GetSecondIndex().ToString();
    }
}
