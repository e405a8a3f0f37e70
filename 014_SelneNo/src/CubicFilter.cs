/// <summary>
/// A cubic resampling kernel of radius 2: Apply uses |x|, one cubic below 1, another below 2, and
/// returns 0 from 2 on.
/// </summary>
internal sealed class CubicFilter
	: ResampleFilter2
{
	public CubicFilter()
	{
		SetRadius(2);
	}

	public override double Apply(double x)
	{
		if (x < 0)
		{
			x = -x;
		}

		double xSquare = x * x;

		if (x < 1)
		{
			x = 7 * (x * xSquare) - 12 * xSquare + 16d / 3d;
			return x / 6;
		}
		else if (x < 2)
		{
			x = -(7d / 3d) * (x * xSquare) + 12 * xSquare - 20 * x + 32d / 3;
			return x / 6;
		}

		return 0;
	}
}
