/*
 * Builds a rotation about p1 by the angle from p1 to p2, rotating only when p2 and p3 both differ
 * from p1; otherwise the new matrix is returned unchanged.
 */
using System;
using ZenviNor;

internal sealed class AngleSweepBuilder
{
	public static AffineMatrix8 BuildSweep(PointF p1, PointF p2, PointF p3)
	{
		AffineMatrix8 result = new AffineMatrix8();
		if (p1.X < p2.X && p1.Y == p2.Y)
		{
			return result;
		}
		double num = GeometryHelper2.Distance(p1, p2);
		double num2 = GeometryHelper2.Distance(p1, p3);
		if (num > 0.0 && num2 > 0.0)
		{
			// Asin gives only -90 to 90 degrees, so a p2 left of p1 is mirrored; for example p1
			// (0,0) and p2 (-1,1) give 45 degrees, which becomes 135.
			double num3 = Math.Asin((double)(p2.Y - p1.Y) / num);
			if (p2.X < p1.X)
			{
				num3 = Math.PI - num3;
			}
			result.Rotate((float)GeometryHelper2.ToDegrees(num3), p1.ToVector());
		}
		return result;
	}
}
