/// <summary>
/// Keeps Triplet entries keyed by index in a SortedValueList, seeded with kind 0 at index 0;
/// one-value entries are tagged 1, two-value entries are tagged 2, and Ranges returns the live
/// list.
/// </summary>
internal sealed class ColorTable
{
    private readonly SortedValueList<Triplet> entries = new SortedValueList<Triplet>();

    public ColorTable()
    {
        entries.Add(0, new Triplet(0, 0, 65535));
    }

    public void SetEntry(int index, int value)
    {
        entries.Add(index, new Triplet(1, value, 0));
    }

    public void SetEntry(int index, int first, int second)
    {
        entries.Add(index, new Triplet(2, first, second));
    }

    public SortedValueList<Triplet> Ranges()
    {
        return entries;
    }
}
