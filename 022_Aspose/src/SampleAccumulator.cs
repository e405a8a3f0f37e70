/// <summary>
/// Blend operation: Combine returns its first argument unchanged, and AddSample adds n to the X
/// coordinate at index and marks that entry closed.
/// </summary>
internal sealed class SampleAccumulator : BlendOperation
{
    public SampleAccumulator()
    {
    }

    public override double Combine(double n, double q)
    {
        return n;
    }

    public override void AddSample(PathData data, int index, double n)
    {
        data.XCoords[index] += n;
        data.ClosedFlags[index] = true;
    }
}
