/// <summary>
/// An interpolator whose Interpolate returns its first argument unchanged. Setting a point or a
/// tangent adds the value divided by the scale to that index's x entry; for example, a scale of 2
/// and a value of 6 add 3. SetPoint also sets the point's hasClose flag.
/// </summary>
internal sealed class ScaledAccumulator2 : Interpolator
{
    private double scale;

    public ScaledAccumulator2(double a) => this.scale = a;

    public override double Interpolate(double a, double b) => a;

    public override void SetPoint(CurvePoints a, int b, double c)
    {
        this.SetTangent(a, b, c);
        a.hasClose[b] = true;
    }

    public override void SetTangent(CurvePoints a, int b, double c)
    {
        ref double local = ref a.xValues[b];
        double num = local + c / this.scale;
        local = num;
    }
}
