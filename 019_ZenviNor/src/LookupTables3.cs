/// <summary>
/// Builds one array once, in the static constructor, holding LookupTables1's table followed by
/// LookupTables2's. GetMergedTable returns that same shared array on every call.
/// </summary>
internal static class LookupTables3
{
    private static readonly int[] mergedTable;

    static LookupTables3()
    {
        int[] first = LookupTables1.GetTable();
        int[] second = LookupTables2.GetTable();
        int[] merged = new int[first.Length + second.Length];
        first.CopyTo(merged, 0);
        second.CopyTo(merged, first.Length);
        mergedTable = merged;
    }

    public static int[] GetMergedTable()
    {
        return mergedTable;
    }
}
