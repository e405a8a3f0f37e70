using System;
using System.Collections.Generic;
using Aspose.Rendering;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

/// <summary>
/// Builds GarmenixPath objects, each holding a single figure except for the array-of-arrays overload,
/// for arcs, ellipses, pies, sectors, rounded rectangles, splines and mixed segment lists.
/// </summary>
sealed class PathBuilder2
{
	#region Static methods

	/// <summary>
	/// Get path from points and figure toggle flag.
	/// </summary>
	/// <param name="points">The points.</param>
	/// <param name="closed">Figure toggle flag.</param>
	/// <returns>
	/// Returns figure
	/// </returns>
	internal static GarmenixPath CreatePath(PointF[] points, bool closed)
	{
		// create path
		GarmenixPath result = new GarmenixPath();

		// create figure and add to parent path
		GarmenixPathFigure fig = GarmenixPathFigure.FromPoints(points, closed);
		result.AddChild(fig);

		// return result
		return result;
	}

	/// <summary>
	/// Get path with multiple figures.
	/// </summary>
	/// <param name="points">The points with multiple figures.</param>
	/// <param name="closed">Figures toggle flag.</param>
	/// <returns>
	/// Returns figure
	/// </returns>
	internal static GarmenixPath CreatePath(PointF[][] points, bool closed)
	{
		// create path
		GarmenixPath result = new GarmenixPath();

		// Every point array becomes its own figure, and all of them share the same closed flag.
		foreach (PointF[] pts in points)
		{
			// create figure and add to parent path
			GarmenixPathFigure fig = GarmenixPathFigure.FromPoints(pts, closed);
			result.AddChild(fig);
		}

		// return result
		return result;
	}

	internal static GarmenixPath CreatePath(PointF[] points)
	{
		// create path
		GarmenixPath result = new GarmenixPath();

		// create figure and add to parent path
		GarmenixPathFigure fig = GarmenixPathFigure.FromPoints(points);
		result.AddChild(fig);

		// return result
		return result;
	}

	/// <summary>
	/// Gets the path.
	/// </summary>
	/// <param name="rect">The rect.</param>
	/// <param name="point1">The point1.</param>
	/// <param name="point2">The point2.</param>
	/// <returns></returns>
	internal static GarmenixPath CreateArcPath(RectangleF rect, PointF point1, PointF point2)
	{
		// create path
		GarmenixPath result = new GarmenixPath();

		// create figure and add to parent path
		GarmenixPathFigure fig = new GarmenixPathFigure();
		result.AddChild(fig);

		EllipticalArc el = new ArcCalculator().Compute(rect, point1, point2);
		fig.AddArc(el);

		// return the path
		return result;
	}

	/// <summary>
	/// Gets the path.
	/// </summary>
	/// <param name="rect">The rect.</param>
	/// <param name="startAngle">The start angle.</param>
	/// <param name="sweepLength">Length of the sweep.</param>
	/// <returns></returns>
	internal static GarmenixPath CreateArcPath(RectangleF rect, float startAngle, float sweepLength)
	{
		// create path
		GarmenixPath result = new GarmenixPath();

		// create figure and add to parent path
		GarmenixPathFigure fig = new GarmenixPathFigure();
		result.AddChild(fig);

		EllipticalArc el = new EllipticalArc(rect, startAngle, sweepLength);
		fig.AddArc(el);

		// return the path
		return result;
	}

	internal static GarmenixPath CreateEllipsePath(RectangleF rect)
	{
		// create path
		GarmenixPath result = new GarmenixPath();

		// create figure and add to parent path
		GarmenixPathFigure fig = new GarmenixPathFigure();
		result.AddChild(fig);

		EllipticalArc el = new EllipticalArc(rect);
		fig.AddArc(el);

		// return the path
		return result;
	}

	/// <summary>
	/// Gets the path for pie.
	/// </summary>
	/// <param name="rect">The rect.</param>
	/// <param name="point1">The point1.</param>
	/// <param name="point2">The point2.</param>
	/// <returns></returns>
	internal static GarmenixPath CreateChordPath(RectangleF rect, PointF point1, PointF point2)
	{
		// create path
		GarmenixPath result = new GarmenixPath();

		// create figure and add to parent path
		GarmenixPathFigure fig = new GarmenixPathFigure();
		result.AddChild(fig);

		// The arc is forced counter-clockwise. The added lines then run from the arc's end back
		// through the centre to its start point, which gives a pie wedge.
		EllipticalArc el = new ArcCalculator().Compute(rect, point1, point2, ArcDirection.CounterClockwise);
		fig.AddArc(el);

		GarmenixPolyLineSegment segm = new GarmenixPolyLineSegment();
		segm.GetPoints().Add(el.GetCenter());
		segm.GetPoints().Add(el.GetStartPoint());
		fig.AddChild(segm);

		// return the path
		return result;
	}

	/// <summary>
	/// Gets the path for pie.
	/// </summary>
	/// <param name="rect">The rect.</param>
	/// <param name="startAngle">The start angle.</param>
	/// <param name="sweepLength">Length of the sweep.</param>
	/// <returns></returns>
	internal static GarmenixPath CreateChordPath(RectangleF rect, float startAngle, float sweepLength)
	{
		// create path
		GarmenixPath result = new GarmenixPath();

		// create figure and add to parent path
		GarmenixPathFigure fig = new GarmenixPathFigure();
		result.AddChild(fig);

		EllipticalArc el = new EllipticalArc(rect, startAngle, sweepLength);
		fig.AddArc(el);

		// add lines
		GarmenixPolyLineSegment segm = new GarmenixPolyLineSegment();
		segm.GetPoints().Add(el.GetCenter());
		segm.GetPoints().Add(el.GetStartPoint());
		fig.AddChild(segm);

		// return the path
		return result;
	}

	/// <summary>
	/// Gets the path for chord.
	/// </summary>
	/// <param name="rect">The rect.</param>
	/// <param name="point1">The point1.</param>
	/// <param name="point2">The point2.</param>
	/// <returns></returns>
	internal static GarmenixPath CreateSectorPath(RectangleF rect, PointF point1, PointF point2)
	{
		// create path
		GarmenixPath result = new GarmenixPath();

		// create figure and add to parent path
		GarmenixPathFigure fig = new GarmenixPathFigure();
		result.AddChild(fig);

		// Only the start point is appended after the arc, so the figure is closed by a straight
		// line across the arc, with no line to the centre.
		EllipticalArc el = new ArcCalculator().Compute(rect, point1, point2, ArcDirection.CounterClockwise);
		fig.AddArc(el);

		// add lines
		GarmenixPolyLineSegment segm = new GarmenixPolyLineSegment();
		segm.GetPoints().Add(el.GetStartPoint());
		fig.AddChild(segm);

		// return the path
		return result;
	}

	/// <summary>
	/// Gets the rounded rectangle path.
	/// </summary>
	/// <param name="rect">The rect.</param>
	/// <param name="cornerSize">Size of the corner.</param>
	/// <returns></returns>
	internal static GarmenixPath CreateRoundedRectanglePath(RectangleF rect, SizeF cornerSize)
	{
		// create path
		GarmenixPath result = new GarmenixPath();

		// create figure and add to parent path
		GarmenixPathFigure fig = new GarmenixPathFigure();
		result.AddChild(fig);

		// Each corner arc spans half of cornerSize, so cornerSize is the full width and height of
		// the corner ellipse. For example, a 10x6 corner cuts 5 horizontally and 3 vertically from
		// each corner.
		var half = new SizeF(cornerSize.Width / 2, cornerSize.Height / 2);

		// create lines and arcs
		GarmenixPolyLineSegment segm = new GarmenixPolyLineSegment();
		// The figure starts just after the top-left arc and runs clockwise: top edge, top-right
		// arc, right edge, bottom-right arc, bottom edge, bottom-left arc, left edge, and then the
		// top-left arc back to the start.
		segm.GetPoints().Add(new PointF(rect.Left + half.Width, rect.Top));
		segm.GetPoints().Add(new PointF(rect.Right - half.Width, rect.Top));
		fig.AddChild(segm);

		// fig arcs
		ArcCalculator cpg = new ArcCalculator();
		EllipticalArc a1 = cpg.Compute(new RectangleF(rect.Right - cornerSize.Width, rect.Top, cornerSize.Width, cornerSize.Height),
			new PointF(rect.Right - half.Width, rect.Top),
			new PointF(rect.Right, rect.Top + half.Height));
		fig.AddArc(a1);

		segm = new GarmenixPolyLineSegment();
		segm.GetPoints().Add(new PointF(rect.Right, rect.Bottom - half.Height));
		fig.AddChild(segm);

		EllipticalArc a2 = cpg.Compute(new RectangleF(rect.Right - cornerSize.Width, rect.Bottom - cornerSize.Height, cornerSize.Width, cornerSize.Height),
			new PointF(rect.Right, rect.Bottom - half.Height),
			new PointF(rect.Right - half.Width, rect.Bottom));
		fig.AddArc(a2);

		segm = new GarmenixPolyLineSegment();
		segm.GetPoints().Add(new PointF(rect.Left + half.Width, rect.Bottom));
		fig.AddChild(segm);

		EllipticalArc a3 = cpg.Compute(new RectangleF(rect.Left, rect.Bottom - cornerSize.Height, cornerSize.Width, cornerSize.Height),
			new PointF(rect.Left + half.Width, rect.Bottom),
			new PointF(rect.Left, rect.Bottom - half.Height));
		fig.AddArc(a3);

		segm = new GarmenixPolyLineSegment();
		segm.GetPoints().Add(new PointF(rect.Left, rect.Top + half.Height));
		fig.AddChild(segm);

		EllipticalArc a4 = cpg.Compute(new RectangleF(rect.Left, rect.Top, cornerSize.Width, cornerSize.Height),
			new PointF(rect.Left, rect.Top + half.Height),
			new PointF(rect.Left + half.Width, rect.Top));
		fig.AddArc(a4);

		// return result
		return result;
	}

	/// <summary>
	/// Computes the Bezier points of one cardinal spline segment that starts at the given index.
	/// </summary>
	/// <param name="points">The spline points.</param>
	/// <param name="index">The index of the segment start point.</param>
	/// <param name="tension">The tension of the spline.</param>
	/// <returns>Array of the start point, two control points and the end point</returns>
	private static PointF[] GetBezierSegment(PointF[] points, int index, float tension)
	{
		PointF[] result = new PointF[4];

		// At the first point, the previous neighbour is clamped to the point itself, so the first
		// tangent uses only the forward difference.
		int prevIndex = index - 1;
		if (prevIndex < 0)
			prevIndex = 0;

		int curIndex = index;
		int nextIndex = index + 1;
		int next2Index = index + 2;
		// Near the end, the second neighbour is clamped to the next point, so the last tangent
		// uses only the backward difference.
		if (next2Index > points.Length - 1)
			next2Index = nextIndex;

		PointF cur = points[curIndex];
		PointF end = points[nextIndex];

		PointF p1 = new PointF(tension * (points[nextIndex].X - points[prevIndex].X), tension * (points[nextIndex].Y - points[prevIndex].Y));
		PointF p2 = new PointF(tension * (points[next2Index].X - points[curIndex].X), tension * (points[next2Index].Y - points[curIndex].Y));

		// These are the cardinal-spline control points: each lies one third of the tension-scaled
		// tangent away from its end point. For example, with cur=(0,0), the next point at (3,0),
		// the previous point clamped to (0,0) and tension 1, p1=(3,0) and start=(1,0).
		PointF start = new PointF(((p1.X + (3f * cur.X)) / 3f), ((p1.Y + (3f * cur.Y)) / 3f));
		PointF last = new PointF(((3f * end.X) - p2.X) / 3f, ((3f * end.Y) - p2.Y) / 3f);

		result[0] = cur;
		result[1] = start;
		result[2] = last;
		result[3] = end;

		return result;
	}

	internal static PointF[] ToBezierPoints(PointF[] points, bool closed, float tension)
	{
		// An open curve through n+1 points has n segments, and a closed curve has one more, for
		// the segment that returns to the first point. Each segment adds three points after the
		// shared start, so the result length is 3n+1.
		int n = (points.Length - 1);
		if (closed)
			++n;

		PointF[] result = new PointF[n * 3 + 1];

		PointF[] pointsDup;
		if (closed)
		{
			// For a closed curve, the point list is padded with the last point in front and the
			// first two points at the end. This gives every segment a real previous and next
			// neighbour, so the wrap-around tangents are not clamped.
			pointsDup = new PointF[points.Length + 3];
			points.CopyTo(pointsDup, 1);
			pointsDup[0] = points[points.Length - 1];
			pointsDup[points.Length + 1] = pointsDup[1];
			pointsDup[points.Length + 2] = pointsDup[2];
		}
		else
			pointsDup = points;

		for (int i = 0; i < n; i++)
		{
			// The shift of one skips the padding point that was added at index 0.
			int curIndex = closed ? (i + 1) : i;
			PointF[] curvePoints = GetBezierSegment(pointsDup, curIndex, tension);
			// The end point of each segment is overwritten by the start of the next one, and they
			// are the same point, so the segments join.
			result[i * 3] = curvePoints[0];
			result[i * 3 + 1] = curvePoints[1];
			result[i * 3 + 2] = curvePoints[2];
			result[i * 3 + 3] = curvePoints[3];
		}

		return result;
	}

	/// <summary>
	/// Groups consecutive points of the same kind into one Bezier or polyline segment. All of them
	/// go into a single figure, whose closed flag is set from the argument.
	/// </summary>
	internal static GarmenixPath CreateSegmentedPath(PointF[] points, PathPointKind[] types, bool closed)
	{
		GarmenixPath result = new GarmenixPath();

		// create figures
		GarmenixPathFigure fig = new GarmenixPathFigure();
		result.AddChild(fig);

		fig.SetClosed(closed);

		List<PointF> _currentfigure = null;
		PathPointKind curType = PathPointKind.Start;

		for (int i = 0; i < points.Length; i++)
		{
			if (types[i] == PathPointKind.Start)
			{
				AddSegment(fig, _currentfigure, curType);
				_currentfigure = new List<PointF>();
				curType = PathPointKind.Start;
			}

			// When the kind changes, the finished group is flushed. The new group starts again at
			// the previous point so that the two segments stay connected.
			if (curType != PathPointKind.Start && curType != types[i])
			{
				AddSegment(fig, _currentfigure, curType);

				// start a new one
				_currentfigure = new List<PointF>();
				if (i > 0)
					_currentfigure.Add(points[i - 1]);
			}

			// Points that come before the first Start point are dropped, because no group exists
			// yet to receive them.
			if (_currentfigure != null)
				_currentfigure.Add(points[i]);

			curType = types[i];

			// The last group is flushed when the final point is reached. An empty point array adds
			// no segments.
			if (i == points.Length - 1)
			{
				AddSegment(fig, _currentfigure, curType);
			}
		}

		return result;
	}

	private static void AddSegment(GarmenixPathFigure figure, List<PointF> points, PathPointKind type)
	{
		if (points != null)
		{
			switch (type)
			{
				// A Start group adds nothing, so a figure made only of Start points stays empty.
				case PathPointKind.Bezier:
					figure.AddBezier(points.ToArray());
					break;
				case PathPointKind.Line:
					figure.AddPolyLine(points.ToArray());
					break;
				case PathPointKind.Start:
					break;
			}
		}
	}
	#endregion Static methods
}
