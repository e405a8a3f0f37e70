/// <summary>
/// A ShapeRecord5 record storing four 16-bit edges, all zero until set. The setters accept any
/// short, with no check that left stays below right or top below bottom.
/// </summary>
internal sealed class ShortBounds : ShapeRecord5
{
	private short left;

	private short top;

	private short right;

	private short bottom;

	internal short GetLeft()
	{
		return left;
	}

	internal void SetLeft(short value)
	{
		left = value;
	}

	internal short GetTop()
	{
		return top;
	}

	internal void SetTop(short value)
	{
		top = value;
	}

	internal short GetRight()
	{
		return right;
	}

	internal void SetRight(short value)
	{
		right = value;
	}

	internal short GetBottom()
	{
		return bottom;
	}

	internal void SetBottom(short value)
	{
		bottom = value;
	}
}
