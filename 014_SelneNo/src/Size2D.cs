/// <summary>
/// Holds a horizontal and a vertical value.
/// </summary>
internal sealed class Size2D : DrawingObject
{
	/// <summary>
	/// Both values are fixed here; the class exposes no setters.
	/// </summary>
	public Size2D(double width, double height)
	{
		this.width = width;
		this.height = height;
	}

	public double Width()
	{
		return this.width;
	}

	public double Height()
	{
		return this.height;
	}

	private double width;

	private double height;
}
