using ZenviNor;

/// <summary>
/// Holds the bounds of a shape.
/// </summary>
internal sealed class BoundsHolder5 : ShapeBase2
{
	/// <summary>
	/// Rectangle is stored and returned as given; the holder checks nothing.
	/// </summary>
	private Rectangle bounds;

	/// <summary>
	/// Gets the bounds.
	/// </summary>
	public Rectangle GetBounds()
	{
		return bounds;
	}

	/// <summary>
	/// Sets the bounds.
	/// </summary>
	public void SetBounds(Rectangle value)
	{
		bounds = value;
	}
}
