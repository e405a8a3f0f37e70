using ZenviNor;

/// <summary>
///     Holds bounds and two points.
/// </summary>
internal sealed class BoundsState3 : ShapeBase2
{
	#region fields

	/// <summary>
	/// Rectangle and Point are value types, so the getters return copies and changing one does not
	/// alter the stored field.
	/// </summary>
	private Rectangle bounds;
	private Point anchorPoint;
	private Point secondaryPoint;

	#endregion

	#region properties

	/// <summary>
	///     Gets the bounds.
	/// </summary>
	/// <returns>The bounds.</returns>
	public Rectangle GetBounds()
	{
		return this.bounds;
	}

	/// <summary>
	///     Sets the bounds.
	/// </summary>
	/// <param name="value">The bounds.</param>
	public void SetBounds(Rectangle value)
	{
		this.bounds = value;
	}

	/// <summary>
	///     Gets the anchor point.
	/// </summary>
	/// <returns>The anchor point.</returns>
	public Point GetAnchorPoint()
	{
		return this.anchorPoint;
	}

	/// <summary>
	///     Sets the anchor point.
	/// </summary>
	/// <param name="value">The anchor point.</param>
	public void SetAnchorPoint(Point value)
	{
		this.anchorPoint = value;
	}

	/// <summary>
	///     Gets the secondary point.
	/// </summary>
	/// <returns>The secondary point.</returns>
	public Point GetSecondaryPoint()
	{
		return this.secondaryPoint;
	}

	/// <summary>
	///     Sets the secondary point.
	/// </summary>
	/// <param name="value">The secondary point.</param>
	public void SetSecondaryPoint(Point value)
	{
		this.secondaryPoint = value;
	}

	#endregion
}
