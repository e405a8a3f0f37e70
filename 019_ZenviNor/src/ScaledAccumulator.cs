/// <summary>
/// Interpolate returns v unchanged and ignores u. SetTangent adds value divided by the radius
/// factor to Values[colIndex], so repeated calls accumulate; a factor of 2 and a value of 6 add 3.
/// SetPoint does the same and then marks HasValue[colIndex].
/// </summary>
internal sealed class ScaledAccumulator : Interpolator
{
    private double _radiusFactor;
    public ScaledAccumulator(double radiusFactor)
    {
        this._radiusFactor = radiusFactor;
    }

    public override double Interpolate(double u, double v)
    {
        double score = v;
        return score;
    }

    public override void SetPoint(CurvePoints result, int colIndex, double value)
    {
        SetTangent(result, colIndex, value);
        result.HasValue[colIndex] = true;
    }

    public override void SetTangent(CurvePoints result, int colIndex, double value)
    {
        double[] array = result.Values;
        int num = colIndex;
        array[num] += value / _radiusFactor;
    }
}
