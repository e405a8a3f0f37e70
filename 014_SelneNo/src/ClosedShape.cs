/*
 * Builds a vector shape as a node whose children are polyline and cubic Bezier segments, plus a
 * closed flag that is the only member this class marks for its opt-in JSON serialization. The
 * static From methods create an empty shape, set the flag and append children through the Add
 * methods. Accept shows the shape's brush to a visitor while the children are visited. Transform
 * and Clone work through each child, and Simplify merges a shape made only of polylines into one
 * polyline without repeated points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json;

[Serializable]
[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
internal sealed class ClosedShape : CompositeNode
{
	[JsonProperty]
	private bool mIsClosed;
	public bool GetIsClosed()
	{
		return mIsClosed;
	}
	public void SetIsClosed(bool value)
	{
		mIsClosed = value;
	}
	public override void Accept(ElementVisitor visitor)
	{
		// A hidden shape returns before AddBrush, so neither it nor its children reach the
		// visitor; RemoveBrush pairs with AddBrush around base.Accept.
		if (!IsDisplayed())
			return;
		visitor.AddBrush(this);
		base.Accept(visitor);
		visitor.RemoveBrush(this);
	}
	public static ClosedShape FromPoints(global::System.Drawing.PointF[] points, bool isClosed)
	{
		ClosedShape result;
		(result = new ClosedShape()).SetIsClosed(isClosed);
		result.AddPolyline(points);
		return result;
	}
	public static ClosedShape FromLine(global::System.Drawing.PointF start, global::System.Drawing.PointF end)
	{
		ClosedShape result;
		(result = new ClosedShape()).AddLine(start, end);
		return result;
	}
	public static ClosedShape FromRectangle(global::System.Drawing.RectangleF rect)
	{
		ClosedShape result;
		(result = new ClosedShape()).SetIsClosed(true);
		result.AddRectangle(rect);
		return result;
	}
	public static ClosedShape FromBezierPoints(global::System.Drawing.PointF[] points)
	{
		ClosedShape result;
		(result = new ClosedShape()).SetIsClosed(false);
		result.AddBezierSegments(points);
		return result;
	}
	public void AddPolyline(global::System.Drawing.PointF[] linePoints)
	{
		PolylineShape line = new PolylineShape(linePoints);
		AddChild(line);
	}
	public void AddLine(global::System.Drawing.PointF start, global::System.Drawing.PointF end)
	{
		PolylineShape line = new PolylineShape();
		line.Points.Add(start);
		line.Points.Add(end);
		AddChild(line);
	}
	public void AddRectangle(global::System.Drawing.RectangleF rect)
	{
		PolylineShape line = new PolylineShape();
		line.Points.Add(new global::System.Drawing.PointF(rect.Left, rect.Top));
		line.Points.Add(new global::System.Drawing.PointF(rect.Right, rect.Top));
		line.Points.Add(new global::System.Drawing.PointF(rect.Right, rect.Bottom));
		line.Points.Add(new global::System.Drawing.PointF(rect.Left, rect.Bottom));
		AddChild(line);
	}

	public void AddBezierSegments(global::System.Drawing.PointF[] bezierPoints)
	{
		// Each segment takes four points and shares its end point with the next, so j steps by
		// three. With 7 points this gives segments 0-3 and 3-6; with 6 points only 0-3 is added
		// and the last two points are dropped; fewer than four points add nothing.
		for (int i = bezierPoints.Length, j = 0; j < i - 3; j += 3)
		{
			AddChild(new BezierCurve2(bezierPoints[j], bezierPoints[j + 1], bezierPoints[j + 2], bezierPoints[j + 3]));
		}
	}

	public ClosedShape AddSegments(ArcGeometry arc)
	{
		foreach (BezierCurve3 bezier in arc.ToBezierSegments())
		{
			BezierCurve2 bezierSeg = new BezierCurve2(bezier);
			AddChild(bezierSeg);
		}
		return this;
	}
	public void Transform(TransformMatrix points)
	{
		// Every child must implement IRenderSink, or the cast throws InvalidCastException.
		for (int i = 0; i < ChildCount(); i++)
		{
			((IRenderSink)this[i]).Render(points);
		}
	}
	public ClosedShape Clone()
	{
		ClosedShape clone = new ClosedShape();
		clone.mIsClosed = mIsClosed;
		int i = 0;
		while (i < ChildCount())
		{
			IFactory seg = (IFactory)this[i];
			clone.AddChild(seg.Clone());
			i++;
		}
		return clone;
	}

	public bool Simplify(int minNumberOfDigitsAfterComma)
	{
		int i;
		bool a = false;
		// The flag ends true only if every child is a PolylineShape; any other child, or having no
		// children, returns false and leaves the shape unchanged.
		for (i = 0; i < ChildCount(); i++)
		{
			if (this[i] is PolylineShape)
			{
				a = true;
			}
			else
			{
				a = false;
				break;
			}
		}

		if (!a)
			return false;

		var addedPoints = new List<PointF>();
		PointF prevPoint = PointF.Empty;
		int j;
		for (j = 0; j < ChildCount(); j++)
		{
			foreach (PointF point in ((PolylineShape)this[j]).Points)
			{
				if (addedPoints.Count > 0)
				{
					// Rounding to the given digits hides tiny moves: with 2 digits, a step from x
					// 1.001 to 1.004 rounds to 0 and the point is dropped. Each point is compared
					// with the last point kept, so small steps add up until one passes the
					// threshold. Math.Round throws for digit counts outside 0 to 15.
					float diffX = (float)Math.Round(point.X - prevPoint.X, minNumberOfDigitsAfterComma);
					float diffY = (float)Math.Round(point.Y - prevPoint.Y, minNumberOfDigitsAfterComma);

					if (diffX.Equals(0) && diffY.Equals(0))
						continue;
				}

				addedPoints.Add(point);
				prevPoint = point;
			}
		}

		ClearChildren();
		AddChild(new PolylineShape(addedPoints));
		return true;
	}
}
