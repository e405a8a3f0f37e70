/// <summary>
/// Holds an index, an IntPair2 array reference and a count, all assigned once by the constructor.
/// </summary>
internal sealed class IndexedObjectSet
{
    private int _index;
    private IntPair2[] _pairs;
    private int _count;

    public IndexedObjectSet(int index, IntPair2[] pairs, int count)
    {
        _index = index;
        _pairs = pairs;
        _count = count;
    }
}
