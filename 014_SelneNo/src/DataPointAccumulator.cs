/// <summary>
/// Passes values through unchanged and ignores the cap. Accumulating adds the value to the X
/// coordinate at offset and marks that entry hidden.
/// </summary>
internal sealed class DataPointAccumulator : Interpolator
{
    public override double ResolveValue(double value, double ratioCap)
    {
        return value;
    }

    public override void AccumulateValue(PathData grad, int offset, double value)
    {
        grad.XCoords[offset] += value;
        grad.Hidden[offset] = true;
    }
}
