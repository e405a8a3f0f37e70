/// <summary>
/// Minimum returns length times the tangent of angle, which UnitConverter4.doss converts first.
/// </summary>
internal sealed class TangentCalculator : MathBase
{
    public TangentCalculator()
    {
    }
    public double Minimum(double length, double angle)
    {
        angle = UnitConverter4.doss(angle);
        return length * System.Math.Tan(angle);
    }
}
