/// <summary>
/// Records an index range over a ColorModel2 array, with a score and a weight taken from the given
/// model when the range is built. The constructor orders the ends first: for example, arguments
/// first 7 and last 3 are stored as start 3 and end 7. The score is model.TryMerge of the two end
/// models with 0.0, and the weight is model.GetTotalCost() read after that call.
/// </summary>
internal sealed class SampleRange
{
    private int start;
    private int end;
    private double score;
    private double weight;

    public SampleRange(ColorModel2[] models, int first, int last, ColorModel2 model)
    {
        // The ends are swapped here so that start never exceeds end and models[first] is the lower
        // index.
        if (first > last)
        {
            int num;
            num = last;
            int num2;
            num2 = first;
            last = num2;
            first = num;
        }

        SetStart(first);
        SetEnd(last);
        SetScore(model.TryMerge(models[first], models[last], 0.0));
        SetWeight(model.GetTotalCost());
    }

    public int GetStart()
    {
        return start;
    }

    public void SetStart(int value)
    {
        start = value;
    }

    public int GetEnd()
    {
        return end;
    }

    public void SetEnd(int value)
    {
        end = value;
    }

    public double GetScore()
    {
        return score;
    }

    public void SetScore(double value)
    {
        score = value;
    }

    public double GetWeight()
    {
        return weight;
    }

    public void SetWeight(double value)
    {
        weight = value;
    }
}
