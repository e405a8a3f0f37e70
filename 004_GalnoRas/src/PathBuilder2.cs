/*
 * Gathers a path into three parallel lists of points, point types and flags, acting as the visitor
 * sink that PathBuilder paints into. Starting a figure marks the next added point as Start, and
 * closing a figure marks its last point CloseSubpath. AddPoint appends to all three lists, so they
 * keep equal lengths.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class PathBuilder2 : IAnnotationSink
{
	private bool startPending;
	private readonly List<PointF> points = new List<PointF>();
	private readonly List<PathPointType> types = new List<PathPointType>();
	private readonly List<PathPointFlags> flags = new List<PathPointFlags>();

	public PathBuilder2()
	{
	}

	public void Render(PathBuilder builder)
	{
		builder.Paint(this);
	}

	void IAnnotationSink.Visit(PathFigure figure)
	{
		this.startPending = true;
	}

	void IAnnotationSink.RebuildAfterChange(PathFigure figure)
	{
		bool flag = this.startPending;
		if (figure.IsClosed())
		{
			// Flags only when the figure added a point, because a still-pending start means the
			// last flag belongs to an earlier figure or the list is empty.
			if (!flag)
			{
				this.PointFlags()[this.PointFlags().Count - 1] = PathPointFlags.CloseSubpath;
			}
		}
	}

	void IAnnotationSink.Visit(PointPath path)
	{
		for (int i = 0; i < path.GetPoints().GetCount(); i++)
		{
			this.AddPoint(path.GetPoints()[i], PathPointType.Line);
		}
	}

	void IAnnotationSink.Visit(BezierSegment segment)
	{
		// Each segment adds four points: its start point as a Line, then both control points and
		// the end point as Bezier.
		this.AddPoint(segment.StartPoint2(), PathPointType.Line);
		this.AddPoint(segment.Control1(), PathPointType.Bezier);
		this.AddPoint(segment.Control2(), PathPointType.Bezier);
		this.AddPoint(segment.EndPoint2(), PathPointType.Bezier);
	}

	private void AddPoint(PointF pt, PathPointType pointType)
	{
		if (this.startPending)
		{
			// The first point after a figure begins becomes Start, whatever type the caller gave.
			pointType = PathPointType.Start;
			this.startPending = false;
		}
		this.points.Add(pt);
		this.PointTypes().Add(pointType);
		this.PointFlags().Add(PathPointFlags.None);
	}

	public IList<PointF> Points()
	{
		return this.points;
	}

	public IList<PathPointType> PointTypes()
	{
		return this.types;
	}

	public IList<PathPointFlags> PointFlags()
	{
		return this.flags;
	}
}
