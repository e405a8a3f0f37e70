/// <summary>
/// Returns the entry of a static integer table at the given index.
/// </summary>
internal static class LookupTable2
{
    private static int[] table;

    internal static int Lookup(int index)
    {
        return table[index];
    }
}
