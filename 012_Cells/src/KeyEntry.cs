/// <summary>
/// Pairs an int index with a CellRange6.
/// </summary>
internal sealed class KeyEntry
{
    internal KeyEntry()
    {
    }

    internal int Index;
    internal CellRange6 Range;
}
