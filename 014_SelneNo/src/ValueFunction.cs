/// <summary>
/// Abstract function from a double to a double, read through an indexer. The Clamp helper limits a
/// to the range b to c, so Clamp(5, 0, 3) gives 3.
/// </summary>
internal abstract class ValueFunction
{
	public abstract double this[double a]
	{
		get;
	}

	protected static double Clamp(double a, double b, double c)
	{
		if (a < b)
		{
			a = b;
		}
		else
		{
			if (a > c)
			{
				a = c;
			}
		}
		return a;
	}

	protected ValueFunction()
	{
	}
}
