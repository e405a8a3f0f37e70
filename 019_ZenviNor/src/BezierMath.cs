/*
 * Turns points into a chain of cubic Bézier segments that pass through every point.
 * ComputeControlPoints sets a tangent for each point and places control points a third of a
 * tangent in from each segment end, returning one flat array. CreateBeziers slices that array into
 * four-point segments that share end points.
 */
using System;
using ZenviNor;

internal sealed class BezierMath
{
	public static LinePoints[] CreateBeziers(PointF[] points, float tension)
	{
		LinePoints[] array = new LinePoints[points.Length - 1];
		PointF[] array2 = ComputeControlPoints(points, tension);
		int num = 0;
		for (int i = 0; i < array2.Length - 3; i += 3)
		{
			array[num++] = new PointPairSegment(array2[i], array2[i + 1], array2[i + 2], array2[i + 3]);
		}
		return array;
	}

	public static PointF[] ComputeControlPoints(PointF[] points, float tension)
	{
		if (points == null)
		{
			throw new ArgumentNullException("Points");
		}
		int num = points.Length - 1;
		PointF[] array = new PointF[points.Length];
		// End points use one-sided differences and interior points use central differences, each
		// scaled by tension; with fewer than two points an index goes out of range.
		array[0].X = (points[1].X - points[0].X) * tension;
		array[0].Y = (points[1].Y - points[0].Y) * tension;
		array[num].X = (points[num].X - points[num - 1].X) * tension;
		array[num].Y = (points[num].Y - points[num - 1].Y) * tension;
		for (int i = 1; i < num; i++)
		{
			array[i].X = (points[i + 1].X - points[i - 1].X) * tension;
			array[i].Y = (points[i + 1].Y - points[i - 1].Y) * tension;
		}
		PointF[] array2 = new PointF[num];
		PointF[] array3 = new PointF[num];
		for (int j = 0; j < num; j++)
		{
			array2[j].X = points[j].X + array[j].X / 3f;
			array2[j].Y = points[j].Y + array[j].Y / 3f;
			array3[j].X = points[j + 1].X - array[j + 1].X / 3f;
			array3[j].Y = points[j + 1].Y - array[j + 1].Y / 3f;
		}
		// For (0,0),(3,0),(6,0) at tension 1, the tangents (3,0),(6,0),(3,0) give
		// (0,0),(1,0),(1,0),(3,0),(5,0),(5,0),(6,0).
		PointF[] array4 = new PointF[num * 3 + 1];
		for (int k = 0; k < num; k++)
		{
			array4[3 * k] = points[k];
			array4[3 * k + 1] = array2[k];
			array4[3 * k + 2] = array3[k];
		}
		array4[num * 3] = points[num];
		return array4;
	}
}
