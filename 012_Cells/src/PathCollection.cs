/*
 * Builds and describes a path node whose children are BezierCurve point lists and four-point
 * BezierSegment pieces, each attached through aroh. pux admits only those two kinds and ArcShape3.
 * The static factories create an empty instance, set the closed flag where they need it and add
 * one kind of child. Accept brackets the base traversal between the visitor's VisitBegin and
 * VisitEnd calls.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

internal sealed class PathCollection : GraphicNode
{
	private bool isClosed;

	public bool IsClosed()
	{
		return isClosed;
	}

	public void IsClosed(bool value)
	{
		isClosed = value;
	}

	public override void Accept(ReportVisitor visitor)
	{
		visitor.VisitBegin(this);
		base.Accept(visitor);
		visitor.VisitEnd(this);
	}

	public static PathCollection FromPoints(System.Drawing.PointF[] points, bool closed)
	{
		PathCollection path = new PathCollection();
		path.IsClosed(closed);
		path.SetPoints(points);
		return path;
	}

	/// <summary>
	/// The closed flag is left at its default of false.
	/// </summary>
	public static PathCollection FromSegment(System.Drawing.PointF start, System.Drawing.PointF end)
	{
		PathCollection path = new PathCollection();
		path.AddLine(start, end);
		return path;
	}

	public static PathCollection FromRectangle(System.Drawing.RectangleF rect)
	{
		PathCollection path = new PathCollection();
		path.IsClosed(true);
		path.AddRectangle(rect);
		return path;
	}

	public static PathCollection FromPolygon(System.Drawing.PointF[] points)
	{
		PathCollection path = new PathCollection();
		path.IsClosed(false);
		path.AddPoints(points);
		return path;
	}

	public void AddRectangle(System.Drawing.RectangleF rect)
	{
		BezierCurve curve = new BezierCurve();
		// Corners are added top-left, top-right, bottom-right, bottom-left, and the first corner
		// is not repeated at the end.
		curve.aamr().Add(new System.Drawing.PointF(rect.Left, rect.Top));
		curve.aamr().Add(new System.Drawing.PointF(rect.Right, rect.Top));
		curve.aamr().Add(new System.Drawing.PointF(rect.Right, rect.Bottom));
		curve.aamr().Add(new System.Drawing.PointF(rect.Left, rect.Bottom));
		aroh(curve);
	}

	public void AddPoints(System.Drawing.PointF[] points)
	{
		int num = points.Length;
		// Segments share endpoints: each takes four points starting at every third index, so seven
		// points give segments 0–3 and 3–6. Fewer than four points add nothing, and points after
		// the last full group are dropped; with six points only 0–3 is used.
		for (int i = 0; i < num - 3; i += 3)
		{
			PointQuad quad = default(PointQuad);
			quad.TopLeft(points[i]);
			quad.TopRight(points[i + 1]);
			quad.BottomLeft(points[i + 2]);
			quad.BottomRight(points[i + 3]);
			BezierSegment segment = new BezierSegment(quad);
			aroh(segment);
		}
	}

	public void AddShape(ArcShape3 arc)
	{
		foreach (PointQuad item in arc.BuildSegments())
		{
			BezierSegment segment = new BezierSegment(item);
			aroh(segment);
		}
	}

	public void AddLine(System.Drawing.PointF start, System.Drawing.PointF end)
	{
		BezierCurve curve = new BezierCurve();
		curve.aamr().Add(start);
		curve.aamr().Add(end);
		aroh(curve);
	}

	public void SetPoints(System.Drawing.PointF[] points)
	{
		// Coordinates are flattened as x0, y0, x1, y1 and so on into a single curve.
		float[] array = new float[points.Length * 2];
		for (int i = 0; i < points.Length; i++)
		{
			array[i * 2] = points[i].X;
			array[i * 2 + 1] = points[i].Y;
		}
		BezierCurve curve = new BezierCurve(array);
		aroh(curve);
	}

	protected override bool pux(IDrawable child)
	{
		if (child is BezierSegment)
		{
			return true;
		}
		if (child is BezierCurve)
		{
			return true;
		}
		if (child is ArcShape3)
		{
			return true;
		}
		return false;
	}

	public override void WriteDescription(TextWriter writer)
	{
		bool closed = IsClosed();
		writer.WriteLine("--------------CLOSED----------------");
		writer.WriteLine("closed=" + closed.ToString() + "\n");
		// Children are written in the order aroi() enumerates them, after a header carrying the
		// closed flag and before a closing rule; the enumerator is disposed if it is IDisposable.
		IEnumerator enumerator = aroi().GetEnumerator();
		using (IDisposable disposable = enumerator as IDisposable)
		{
			while (enumerator.MoveNext())
			{
				((IDrawable)enumerator.Current).WriteDescription(writer);
			}
		}
		writer.WriteLine("--------------------------------------\n");
	}
}
