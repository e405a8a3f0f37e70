/// <summary>
/// Pairs an integer index with a double weight. The constructor sets both through the public
/// setters, and either can be changed afterwards.
/// </summary>
internal sealed class IndexedWeight : ScaledFilterBase
{
    private int index;
    private double weight;

    public IndexedWeight(int index, double weight)
    {
        this.SetIndex(index);
        this.SetWeight(weight);
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    public double GetWeight()
    {
        return this.weight;
    }

    public void SetWeight(double value)
    {
        this.weight = value;
    }
}
