/// <summary>
/// Returns value times cos(atan2(y, x)); for example, 2, 1, 1 gives about 1.414.
/// </summary>
internal sealed class ProjectionCalculator : ITernaryFunction
{
	public double Apply(double value, double x, double y)
	{
		return value * System.Math.Cos(System.Math.Atan2(y, x));
	}
}
