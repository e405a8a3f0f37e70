/// <summary>
/// A pair of doubles set once: the first constructor argument becomes X, the second becomes Y, and
/// only getters are exposed.
/// </summary>
internal sealed class Coordinate
{
	private double x;
	private double y;

	internal Coordinate(double begin, double end)
	{
		this.SetX(begin);
		this.SetY(end);
	}

	internal double GetX()
	{
		return this.x;
	}

	private void SetX(double value)
	{
		this.x = value;
	}

	internal double GetY()
	{
		return this.y;
	}

	private void SetY(double value)
	{
		this.y = value;
	}
}
