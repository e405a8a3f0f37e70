/// <summary>
/// Abstract interpolation that computes a double from two doubles and sets point or tangent values
/// on CurvePoints by index.
/// </summary>
abstract class Interpolator
{
    public abstract double Interpolate(double p0, double p1);
    public abstract void SetPoint(CurvePoints p0, int p1, double p2);
    public abstract void SetTangent(CurvePoints p0, int p1, double p2);
}
