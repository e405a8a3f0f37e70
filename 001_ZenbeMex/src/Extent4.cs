/// <summary>
/// Mutable pair of double width and height. IsLargerThan is true when either dimension exceeds the
/// other extent's, so 5x1 and 1x5 each count as larger than the other; IsFinite requires
/// MathUtil.adyp to accept both values.
/// </summary>
internal sealed class Extent4
{
	internal Extent4(double width, double height)
	{
		SetWidth(width);
		SetHeight(height);
	}
	internal Extent4() { }

	internal bool IsLargerThan(Extent4 other)
	{
		return this.width > other.GetWidth() ||
			this.height > other.GetHeight();
	}

	internal bool IsFinite()
	{
		return MathUtil.adyp(this.width) && MathUtil.adyp(this.height);
	}

	internal double GetWidth()
	{
		return width;
	}

	internal void SetWidth(double value)
	{
		width = value;
	}

	internal double GetHeight()
	{
		return height;
	}

	internal void SetHeight(double value)
	{
		height = value;
	}

	private double width;
	private double height;
}
