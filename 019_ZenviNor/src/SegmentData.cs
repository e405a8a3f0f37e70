/// <summary>
/// Plain container for two indices and three arrays (items, weights, offsets), each exposed through
/// a get/set pair. Setters store the array references as given, so callers share and can change the
/// stored arrays, and nothing checks that the arrays agree in length.
/// </summary>
internal sealed class SegmentData
{
    private int firstIndex;

    private int secondIndex;

    private PointCode[] items;

    private double[] weights;

    private double[] offsets;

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

    public PointCode[] GetItems()
    {
        return items;
    }

    public void SetItems(PointCode[] value)
    {
        items = value;
    }

    public double[] GetWeights()
    {
        return weights;
    }

    public void SetWeights(double[] value)
    {
        weights = value;
    }

    public double[] GetOffsets()
    {
        return offsets;
    }

    public void SetOffsets(double[] value)
    {
        offsets = value;
    }
}
