/*
 * Builds a path from child segments: point sequences, polylines and cubic Bezier segments, plus a
 * closed flag that only the factories and Clone set. Each factory creates an empty path and adds
 * one kind of child. Visiting happens only while the path is enabled, and it brackets the
 * children's visit between Add3 and Remove3 on the visitor. Transform and Clone cast every child,
 * so any child of another type throws there.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class PathGeometry3 : ContainerElement
{
	private bool closed;

	public bool IsClosed()
	{
		return closed;
	}

	public void SetClosed(bool value)
	{
		closed = value;
	}

	/// <summary>
	/// This factory adds a Polyline2 and leaves the path open, while FromPointsAndClosed adds a
	/// PointSequence3.
	/// </summary>
	public static PathGeometry3 FromPoints(Vector3D2[] points)
	{
		PathGeometry3 path = new PathGeometry3();
		path.AddPointSequence(points);
		return path;
	}

	internal override void Visit(VisualNode visitor)
	{
		if (IsEnabled())
		{
			visitor.Add3(this);
			base.Visit(visitor);
			visitor.Remove3(this);
		}
	}

	public static PathGeometry3 FromPointsAndClosed(Vector3D2[] points, bool closed)
	{
		PathGeometry3 path = new PathGeometry3();
		path.SetClosed(closed);
		path.AddPolyline(points);
		return path;
	}

	public static PathGeometry3 FromLine(Vector3D2 pt1, Vector3D2 pt2)
	{
		PathGeometry3 path = new PathGeometry3();
		path.AddLine(pt1, pt2);
		return path;
	}

	public static PathGeometry3 FromRectangle(FloatRect rect)
	{
		PathGeometry3 path = new PathGeometry3();
		path.SetClosed(true);
		path.AddRectangle(rect);
		return path;
	}

	public static PathGeometry3 FromOpenPoints(Vector3D2[] points)
	{
		PathGeometry3 path = new PathGeometry3();
		path.SetClosed(false);
		path.AddBezierSegments(points);
		return path;
	}

	public void AddPolyline(Vector3D2[] points)
	{
		PointSequence3 sequence = new PointSequence3(points);
		AddChild(sequence);
	}

	public void AddLine(Vector3D2 pt1, Vector3D2 pt2)
	{
		PointSequence3 sequence = new PointSequence3();
		sequence.GetPoints().Add(pt1);
		sequence.GetPoints().Add(pt2);
		AddChild(sequence);
	}

	public void AddPointSequence(Vector3D2[] points)
	{
		Polyline2 polyline = new Polyline2();
		foreach (Vector3D2 item in points)
		{
			polyline.GetPoints().Add(item);
		}
		AddChild(polyline);
	}

	/// <summary>
	/// Only the four corners are added and the first is not repeated; closing the shape is left to
	/// the closed flag, which FromRectangle sets.
	/// </summary>
	public void AddRectangle(FloatRect rect)
	{
		PointSequence3 sequence = new PointSequence3();
		sequence.GetPoints().Add(new Vector3D2(rect.GetLeft(), rect.GetTop()));
		sequence.GetPoints().Add(new Vector3D2(rect.GetRight(), rect.GetTop()));
		sequence.GetPoints().Add(new Vector3D2(rect.GetRight(), rect.GetBottom()));
		sequence.GetPoints().Add(new Vector3D2(rect.GetLeft(), rect.GetBottom()));
		AddChild(sequence);
	}

	/// <summary>
	/// Consecutive segments share an endpoint, so the step is 3. For 7 points, i = 0 uses points 0
	/// to 3 and i = 3 uses points 3 to 6, giving 2 segments. With 6 points, points 4 and 5 are
	/// ignored, and fewer than 4 points add nothing.
	/// </summary>
	public void AddBezierSegments(Vector3D2[] points)
	{
		for (int count = points.Length, i = 0; i < count - 3; i += 3)
		{
			AddChild(new BezierSegment(points[i], points[i + 1], points[i + 2], points[i + 3]));
		}
	}

	public void AddCurves(EllipseArcConverter converter)
	{
		foreach (CubicCurve curve in converter.ToCurves())
		{
			BezierSegment segment = new BezierSegment(curve);
			AddChild(segment);
		}
	}

	public void Transform(Transform2 transform)
	{
		for (int i = 0; i < ChildCount(); i++)
		{
			((IBufferWriter)this[i]).Write(transform);
		}
	}

	public PathGeometry3 Clone()
	{
		PathGeometry3 path = new PathGeometry3();
		path.closed = closed;
		for (int i = 0; i < ChildCount(); i++)
		{
			ITransformable child = (ITransformable)this[i];
			path.AddChild(child.Clone());
		}
		return path;
	}

	/// <summary>
	/// Works only when there is at least one child and every child is a PointSequence3; an empty
	/// path returns false. All sequences are merged into a single one.
	/// </summary>
	public bool RemoveDuplicateVertices(int decimals)
	{
		bool flag = false;
		for (int i = 0; i < ChildCount(); i++)
		{
			if (this[i] is PointSequence3)
			{
				flag = true;
			}
			else
			{
				flag = false;
				break;
			}
		}
		if (!flag)
		{
			return false;
		}
		List<Vector3D2> list = new List<Vector3D2>();
		// Each point is compared with the last kept point, not the last one seen. Only X and Y are
		// checked. With decimals = 2, a previous point (1.000, 2.000) and a point (1.004, 2.003)
		// both round to a difference of 0, so the point is dropped.
		Vector3D2 previous = Vector3D2.Zero;
		for (int j = 0; j < ChildCount(); j++)
		{
			foreach (Vector3D2 point in ((PointSequence3)this[j]).GetPoints())
			{
				if (list.Count > 0)
				{
					float value = (float)Math.Round(point.GetX() - previous.GetX(), decimals);
					float value2 = (float)Math.Round(point.GetY() - previous.GetY(), decimals);
					if (value.Equals(0f) && value2.Equals(0f))
					{
						continue;
					}
				}
				list.Add(point);
				previous = point;
			}
		}
		ClearChildren();
		AddChild(new PointSequence3(list));
		return true;
	}
}
