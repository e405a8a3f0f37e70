/*
 * Stores a replaceable point array for a path segment.
 */
using System.Drawing;
using System.Drawing.Imaging;

internal sealed class PointPath2 : IPathSegment
{
	public PointPath2()
	{
	}

	public PointPath2(PointF[] points) : this()
	{
		this.SetPoints(points);
	}

	public PointF[] GetPoints()
	{
		return this.points;
	}

	public void SetPoints(PointF[] value)
	{
		this.points = value;
	}

	internal override bool IsEmpty()
	{
		// Null, empty or one-point arrays all count as empty; a segment needs two points.
		return this.GetPoints() == null || this.GetPoints().Length < 2;
	}

	private PointF[] points = new PointF[0];
}
