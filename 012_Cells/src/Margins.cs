/// <summary>
/// Mutable holder of four double edge values, left, top, right and bottom, each read by a
/// parameterless method and set by the same-named overload.
/// </summary>
internal sealed class Margins
{
	private double left;

	private double top;

	private double right;

	private double bottom;

	internal double Left()
	{
		return left;
	}

	internal void Left(double value)
	{
		left = value;
	}

	internal double Top()
	{
		return top;
	}

	internal void Top(double value)
	{
		top = value;
	}

	internal double Right()
	{
		return right;
	}

	internal void Right(double value)
	{
		right = value;
	}

	internal double Bottom()
	{
		return bottom;
	}

	internal void Bottom(double value)
	{
		bottom = value;
	}
}
