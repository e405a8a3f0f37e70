/*
 * Keeps a bounds rectangle and two points, which InitializeGeometry reads through eprf(), and
 * builds a closed arc-sector path from them in GetFlags.
 */
using System.Drawing;

internal sealed class RectangleAndPoints : ResolvableBase
{
	private RectangleF bounds;

	private PointF pointA;

	private PointF pointB;

	public RectangleAndPoints()
	{
	}

	public RectangleF GetBounds()
	{
		return bounds;
	}

	private void SetBounds(RectangleF value)
	{
		bounds = value;
	}

	public PointF GetPointA()
	{
		return pointA;
	}

	private void SetPointA(PointF value)
	{
		pointA = value;
	}

	public PointF GetPointB()
	{
		return pointB;
	}

	private void SetPointB(PointF value)
	{
		pointB = value;
	}

	/// <summary>
	/// Point B takes the first bzvl result and point A the second, so swapping these calls swaps
	/// the points.
	/// </summary>
	protected override void InitializeGeometry()
	{
		SetPointB(eprf().bzvl());
		SetPointA(eprf().bzvl());
		SetBounds(eprf().bzvp());
	}

	public override PathData GetFlags()
	{
		return GeometryFactory.FromArcSectorClosed(GetBounds(), GetPointA(), GetPointB());
	}

	/// <summary>
	/// Returns true when the bounds rectangle is empty.
	/// </summary>
	public override bool IsSet()
	{
		return GetBounds().IsEmpty;
	}
}
