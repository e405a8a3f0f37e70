/*
 * Returns the smaller of two doubles, or value2 when they are equal or either value is NaN.
 */
#pragma warning disable 1591
internal sealed class NumericMinimizer : MathBase
{
	public NumericMinimizer()
	{
	}
	
	public double Minimum(double value1, double value2)
	{
		if (!(value1 < value2))
		{
			return value2;
		}
		return value1;
	}
}
#pragma warning restore 1591
