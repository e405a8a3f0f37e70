/// <summary>
/// Combine returns its second argument unchanged. Accumulate adds the value into YCoords at the
/// flag index and marks that index as a contour start.
/// </summary>
internal class SumAggregator : CurveHandle
{
    public SumAggregator()
    {
    }

    public override double Combine(double defaultvalue, double percentnumber)
    {
        return percentnumber;
    }

    public override void Accumulate(AccumulationBuffer context, int flag, double value)
    {
        context.YCoords[flag] += value;
        context.ContourStarts[flag] = true;
    }
}
