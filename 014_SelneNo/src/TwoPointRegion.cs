/// <summary>
/// A PathDrawOperation that reads its first four dcoo values as two corner points, and GetBounds
/// builds an axis-aligned rectangle from them whichever corner comes first.
/// </summary>
internal sealed class TwoPointRegion : PathDrawOperation
{
	internal TwoPointRegion(float[] coordinates, PixelFilter filter, float[] values, bool[] flags, PropertyDictionary properties)
		: base(coordinates, filter, values, flags, properties)
	{
	}

	private System.Drawing.PointF GetFirstPoint()
	{
		return new System.Drawing.PointF(dcoo[0], dcoo[1]);
	}

	private System.Drawing.PointF GetSecondPoint()
	{
		return new System.Drawing.PointF(dcoo[2], dcoo[3]);
	}

	private System.Drawing.RectangleF GetBounds()
	{
		System.Drawing.PointF first = GetFirstPoint();
		System.Drawing.PointF second = GetSecondPoint();
		float maxX = System.Math.Max(first.X, second.X);
		float maxY = System.Math.Max(first.Y, second.Y);
		float minX = System.Math.Min(first.X, second.X);
		float minY = System.Math.Min(first.Y, second.Y);
		// For example, points (10, 5) and (2, 8) give x 2, y 5, width 8 and height 3.
		return new System.Drawing.RectangleF(minX, minY, maxX - minX, maxY - minY);
	}
}
