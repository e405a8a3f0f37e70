/// <summary>
/// Holds three integers, set either to fixed values or from one row of a flat array read three at a
/// time. CreateFromIndex reads the built-in table shifted by three rows, so index 0 takes row 3,
/// which is 1, 1, 0. The table has seven rows, so only indexes -3 to 3 are in range.
/// </summary>
internal sealed class TripleLookup
{
    private static readonly int[] table = { 7, 3, 0, 6, 3, 0, 3, 3, 0, 1, 1, 0, 3, 2, 0, 6, 2, 0, 7, 2, 0 };
    private int first;
    private int second;
    private int third;

    public static TripleLookup CreateFromFamilyThree()
    {
        TripleLookup result = new TripleLookup();
        result.SetFirst(3);
        result.SetSecond(1);
        result.SetThird(0);
        return result;
    }

    public static TripleLookup CreateFromFamilyFour()
    {
        TripleLookup result = new TripleLookup();
        result.SetFirst(4);
        result.SetSecond(1);
        result.SetThird(0);
        return result;
    }

    public int GetFirst()
    {
        return first;
    }

    public void SetFirst(int a)
    {
        first = a;
    }

    public int GetSecond()
    {
        return second;
    }

    public void SetSecond(int a)
    {
        second = a;
    }

    public int GetThird()
    {
        return third;
    }

    public void SetThird(int a)
    {
        third = a;
    }

    public static TripleLookup CreateFromIndex(int index)
    {
        return CreateFromTable(table, index + 3);
    }

    /// <summary>
    /// Row 2 starts at values[6]. An array shorter than row * 3 + 3 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static TripleLookup CreateFromTable(int[] values, int row)
    {
        row *= 3;
        TripleLookup result = new TripleLookup();
        result.SetFirst(values[row]);
        result.SetSecond(values[row + 1]);
        result.SetThird(values[row + 2]);
        return result;
    }
}
