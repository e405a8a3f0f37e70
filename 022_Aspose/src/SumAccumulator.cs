/// <summary>
/// Combine keeps only the new value; Accumulate adds value to YCoords[index] and sets that point's
/// smooth flag.
/// </summary>
internal sealed class SumAccumulator : BlendOperation
{
    public SumAccumulator()
    {
    }

    public override double Combine(double current, double value)
    {
        return value;
    }

    public override void Accumulate(PathData data, int index, double value)
    {
        data.YCoords[index] += value;
        data.SmoothFlags[index] = true;
    }
}
