/*
 * Moves two geometric inputs into a bounded numeric range and later maps result points back. Each
 * constructor merges both inputs' extents into one box. If that box is out of range, the inputs'
 * points are shifted so the box's minimum corner sits at the origin, then scaled. ApplyTransform
 * reverses this for the points found afterwards, using the same stored offset and scale.
 */
using System;

internal sealed class CoordinateNormalizer
{
	/// <summary>
	/// This is set only when points were actually changed. While it is false, ApplyTransform does
	/// nothing.
	/// </summary>
	private bool isTransformed;

	private double offsetX;

	private double offsetY;

	private double scale = 1.0;

	public CoordinateNormalizer(NodeBase2 first, NodeBase2 second)
	{
		BoundingBox5 bounds = new BoundingBox5();
		BoundingBox5 bounds2 = new BoundingBox5();
		first.Apply(bounds);
		second.Apply(bounds2);
		bounds.Expand(bounds2);
		if (!IsWithinRange(bounds))
		{
			ComputeTransform(bounds);
			// The offset is always minus the box's minimum corner. So only a box already starting
			// at the origin, with scale still 1, is left unchanged.
			if (scale != 1.0 || offsetX != 0.0 || offsetY != 0.0)
			{
				TransformPoints(first);
				TransformPoints(second);
				isTransformed = true;
			}
		}
	}

	public CoordinateNormalizer(LineSegment2 first, LineSegment2 second)
	{
		DoublePoint2[] array = first.GetPoints();
		DoublePoint2[] array2 = second.GetPoints();
		BoundingBox5 bounds = new BoundingBox5();
		// Both endpoints of each segment are read, so each point array needs at least two entries.
		bounds.Assign(new DoublePoint2(array[0].GetX(), array[0].GetY()));
		bounds.Expand(array[1]);
		BoundingBox5 bounds2 = new BoundingBox5();
		bounds2.Assign(new DoublePoint2(array2[0].GetX(), array2[0].GetY()));
		bounds2.Expand(array2[1]);
		bounds.Expand(bounds2);
		NormalizeIfNeeded(bounds, array, array2);
	}

	public CoordinateNormalizer(Curve3 curve, LineSegment2 line)
	{
		DoublePoint2[] array = curve.GetControlPoints();
		DoublePoint2[] array2 = line.GetPoints();
		BoundingBox5 bounds = new BoundingBox5();
		bounds.AddCurve(curve);
		BoundingBox5 bounds2 = new BoundingBox5();
		bounds2.Assign(new DoublePoint2(array2[0].GetX(), array2[0].GetY()));
		bounds2.Expand(array2[1]);
		bounds.Expand(bounds2);
		NormalizeIfNeeded(bounds, array, array2);
	}

	public CoordinateNormalizer(BilinearPatch patch, LineSegment2 line)
	{
		DoublePoint2[] array = patch.GetControlPoints();
		DoublePoint2[] array2 = line.GetPoints();
		BoundingBox5 bounds = new BoundingBox5();
		bounds.AddCurve(patch);
		BoundingBox5 bounds2 = new BoundingBox5();
		bounds2.Assign(new DoublePoint2(array2[0].GetX(), array2[0].GetY()));
		bounds2.Expand(array2[1]);
		bounds.Expand(bounds2);
		NormalizeIfNeeded(bounds, array, array2);
	}

	public void ApplyTransform(IntersectionList intersections)
	{
		if (!isTransformed)
		{
			return;
		}
		int num = 0;
		while (num < intersections.GetCount())
		{
			DoublePoint2 point = intersections.GetPoint(num);
			// This is the inverse of TransformPoints, in reverse order: divide by the scale, then
			// remove the offset. With minimum corner (100, 200) and scale 0.5, the point (300,
			// 400) became (100, 100) and is returned to (300, 400).
			point.SetX(point.GetX() / scale);
			point.SetY(point.GetY() / scale);
			point.SetX(point.GetX() - offsetX);
			point.SetY(point.GetY() - offsetY);
			num++;
		}
	}

	public void ApplyTransform(CurveIntersectionSolver solver, int count)
	{
		if (!isTransformed)
		{
			return;
		}
		for (int i = 0; i < count; i++)
		{
			DoublePoint2 point = solver.GetNode(i);
			point.SetX(point.GetX() / scale);
			point.SetY(point.GetY() / scale);
			point.SetX(point.GetX() - offsetX);
			point.SetY(point.GetY() - offsetY);
		}
	}

	private void NormalizeIfNeeded(BoundingBox5 bounds, DoublePoint2[] firstPoints, DoublePoint2[] secondPoints)
	{
		if (IsWithinRange(bounds))
		{
			return;
		}
		ComputeTransform(bounds);
		if (!(scale != 1.0 || offsetX != 0.0 || offsetY != 0.0))
		{
			return;
		}
		TransformPoints(firstPoints);
		TransformPoints(secondPoints);
		isTransformed = true;
	}

	private void TransformPoints(DoublePoint2[] points)
	{
		for (int i = 0; i < points.Length; i++)
		{
			// The shift comes before the scale, so scaling happens about the box's minimum corner.
			points[i].SetX(points[i].GetX() + offsetX);
			points[i].SetY(points[i].GetY() + offsetY);
			points[i].SetX(points[i].GetX() * scale);
			points[i].SetY(points[i].GetY() * scale);
		}
	}

	private void TransformPoints(NodeBase2 node)
	{
		for (int i = 0; i < node.GetCount(); i++)
		{
			node[i].SetX(node[i].GetX() + offsetX);
			node[i].SetY(node[i].GetY() + offsetY);
			node[i].SetX(node[i].GetX() * scale);
			node[i].SetY(node[i].GetY() * scale);
		}
	}

	/// <summary>
	/// The scale shrinks the larger side down to 16384 or grows a tiny smaller side up to 0.001.
	/// For example, a width of 20000 gives a scale of 0.8192, and sides of 0.0005 by 0.0002 give a
	/// scale of 5.
	/// </summary>
	private void ComputeTransform(BoundingBox5 bounds)
	{
		double num = bounds.Width();
		double num2 = bounds.Height();
		double num3 = Math.Max(num, num2);
		double num4 = Math.Min(num, num2);
		// A zero side would make the minimum zero, so the other side is used instead. When both
		// sides are zero, the scale stays 1.
		if (num == 0.0)
		{
			num4 = num2;
		}
		else if (num2 == 0.0)
		{
			num4 = num;
		}
		if (num3 > 16384.0)
		{
			scale = 16384.0 / num3;
		}
		else if (num4 < 0.001 && num4 != 0.0)
		{
			scale = 0.001 / num4;
		}
		offsetX = 0.0 - bounds.MinX();
		offsetY = 0.0 - bounds.MinY();
	}

	/// <summary>
	/// Both sides must lie strictly between 0.001 and 16384, and every bound must be under 16384 in
	/// magnitude. A flat or point-sized box therefore always fails.
	/// </summary>
	private bool IsWithinRange(BoundingBox5 bounds)
	{
		if (bounds.Width() > 0.001 && bounds.Height() > 0.001 && bounds.Width() < 16384.0 && bounds.Height() < 16384.0 && Math.Abs(bounds.MinX()) < 16384.0 && Math.Abs(bounds.MaxX()) < 16384.0 && Math.Abs(bounds.MinY()) < 16384.0)
		{
			return Math.Abs(bounds.MaxY()) < 16384.0;
		}
		return false;
	}
}
