/// <summary>
/// Holds a width and a height as doubles, set by the constructor and changeable later through the
/// setters.
/// </summary>
internal sealed class Dimensions
{
	private double height;

	private double width;

	internal Dimensions(double width, double height)
	{
		this.width = width;
		this.height = height;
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
}
