/// <summary>
/// Immutable pair of an integer index and a double weight, set once in the constructor.
/// </summary>
internal sealed class IndexedWeight
{
    private readonly double weight;

    private readonly int index;

    internal IndexedWeight(int index, double weight)
    {
        this.index = index;
        this.weight = weight;
    }

    internal double GetWeight()
    {
        return weight;
    }

    internal int GetIndex()
    {
        return index;
    }
}
