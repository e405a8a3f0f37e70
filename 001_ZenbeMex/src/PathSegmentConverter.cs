/*
 * Turns path segments into drawable figures on the renderer's current frame label. ConvertSegment
 * takes a segment and a shared point index by ref; each handler reads its points from the
 * renderer's metrics starting at that index and moves it past what it used, so segments must be
 * fed in order. State kept on the renderer links the calls: the current origin and its anchor, a
 * ready flag marking a pending MoveTo start, and the open polyline held as frame settings, which
 * later LineTo segments extend until curve, -To arc or quadrant handling sets it to null. Points
 * are mapped through the renderer's layout before they are added to figures.
 */
using System;
using System.Drawing;

internal sealed class PathSegmentConverter
{
	private readonly ShapeRenderer6 m_renderer;

	internal PathSegmentConverter(ShapeRenderer6 renderer)
	{
		m_renderer = renderer;
	}

	internal void ConvertSegment(PathSegment3 segment, ref int index)
	{
		switch (segment.GetCommand())
		{
			case PathCommand.LineTo:
				index = AddLines(segment, index);
				return;
			case PathCommand.CurveTo:
				index = AddCurves(segment, index, false);
				return;
			// Starts a new subpath: clears state, records the point as origin and marks it ready,
			// so a following LineTo begins its polyline there.
			case PathCommand.MoveTo:
				m_renderer.ResetState();
				m_renderer.SetOrigin(m_renderer.GetMetrics().GetPoints()[index], m_renderer.GetMetrics().GetAnchor(index));
				m_renderer.SetReady(true);
				index = index + 1;
				return;
			case PathCommand.Close:
				Close();
				return;
			case PathCommand.End:
				m_renderer.Reset();
				return;
			// The -To variants clear the open polyline and connect to the arc only when a MoveTo
			// left a pending start; the plain forms reset state and never connect.
			case PathCommand.AngleEllipseTo:
				m_renderer.SetFrameSettings(null);
				index = AddAngleEllipses(segment, index, m_renderer.IsReady());
				return;
			case PathCommand.AngleEllipse:
				m_renderer.ResetState();
				index = AddAngleEllipses(segment, index, false);
				return;
			case PathCommand.Arc:
				m_renderer.ResetState();
				index = AddArcs(segment, index, false, false);
				return;
			case PathCommand.ClockwiseArc:
				m_renderer.ResetState();
				index = AddArcs(segment, index, true, false);
				return;
			case PathCommand.ArcTo:
				m_renderer.SetFrameSettings(null);
				index = AddArcs(segment, index, false, m_renderer.IsReady());
				return;
			case PathCommand.ClockwiseArcTo:
				m_renderer.SetFrameSettings(null);
				index = AddArcs(segment, index, true, m_renderer.IsReady());
				return;
			case PathCommand.EllipticalQuadrantX:
				m_renderer.SetFrameSettings(null);
				index = AddQuadrants(segment, index, true);
				return;
			case PathCommand.EllipticalQuadrantY:
				m_renderer.SetFrameSettings(null);
				index = AddQuadrants(segment, index, false);
				return;
			case PathCommand.NoFill:
				m_renderer.GetShapeGroup().SetPaint((FillSource2)null);
				return;
			case PathCommand.NoLine:
				m_renderer.GetShapeGroup().SetPaint((NodeWriter2)null);
				return;
			// Skips one stored point without reading it, then takes the paint from the renderer's
			// geometry.
			case PathCommand.FillColor:
				index = index + 1;
				m_renderer.GetShapeGroup().SetPaint(m_renderer.GetGeometry());
				return;
			// These commands draw nothing and leave index unchanged.
			case PathCommand.None:
			case PathCommand.EscapeExtension:
			case PathCommand.QuadraticBezier:
			case PathCommand.AutoLine:
			case PathCommand.AutoCurve:
			case PathCommand.CornerLine:
			case PathCommand.CornerCurve:
			case PathCommand.SmoothLine:
			case PathCommand.SmoothCurve:
			case PathCommand.SymmetricLine:
			case PathCommand.SymmetricCurve:
			case PathCommand.Freeform:
			case PathCommand.LineColor:
				return;
			default:
				throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076761066));
		}
	}

	private int AddLines(PathSegment3 segment, int index)
	{
		// Continues the polyline left open by a previous LineTo; a new one is seeded with the
		// origin only when ready, so MoveTo (0,0) followed by two LineTo points yields three
		// polyline points.
		PathShape3 polyline = m_renderer.GetFrameSettings() as PathShape3;
		if (polyline == null)
		{
			polyline = new PathShape3();
			m_renderer.GetFrameLabel().GetFigures().Add(polyline);
			m_renderer.SetFrameSettings(polyline);
			if (m_renderer.IsReady())
				polyline.GetPoints().Add(Transform(m_renderer.GetOrigin(), m_renderer.GetAnchorMode()));
		}

		int count = segment.GetCount();
		for (int i = 0; i < count; i++)
		{
			// Each point becomes the new origin, so later segments start where this one ended.
			m_renderer.SetOrigin(m_renderer.GetMetrics().GetPoints()[index], m_renderer.GetMetrics().GetAnchor(index));
			polyline.GetPoints().Add(Transform(m_renderer.GetOrigin(), m_renderer.GetAnchorMode()));
			index++;
		}
		return index;
	}

	private int AddCurves(PathSegment3 segment, int index, bool relative)
	{
		// Each curve consumes three points, two controls and an end, and starts from the current
		// origin; from index 4 a single curve reads points 4, 5 and 6 and leaves index at 7.
		for (int i = 0; i < segment.GetCount(); i++)
		{
			OverflowState anchor = m_renderer.GetAnchorMode();
			PointF start = m_renderer.GetOrigin();

			OverflowState firstAnchor = m_renderer.GetMetrics().GetAnchor(index);
			PointF first = m_renderer.GetMetrics().GetPoints()[index++];
			OverflowState secondAnchor = m_renderer.GetMetrics().GetAnchor(index);
			PointF second = m_renderer.GetMetrics().GetPoints()[index++];
			OverflowState endAnchor = m_renderer.GetMetrics().GetAnchor(index);
			PointF end = m_renderer.GetMetrics().GetPoints()[index++];

			// ConvertSegment always passes false; when true the points are offsets from the start
			// and share its anchor.
			if (relative)
			{
				first = Offset(start, first);
				second = Offset(start, second);
				end = Offset(start, end);
				firstAnchor = anchor;
				secondAnchor = anchor;
				endAnchor = anchor;
			}

			// The untransformed end is stored as the origin, keeping origins in source
			// coordinates.
			m_renderer.SetOrigin(end, endAnchor);

			start = Transform(start, anchor);
			first = Transform(first, firstAnchor);
			second = Transform(second, secondAnchor);
			end = Transform(end, endAnchor);
			m_renderer.GetFrameLabel().GetFigures().Add(new BezierSegment2(start, first, second, end));
		}

		// Clears the open polyline so a later LineTo starts a fresh figure instead of extending an
		// earlier one.
		m_renderer.SetFrameSettings(null);
		return index;
	}

	private int AddAngleEllipses(PathSegment3 segment, int index, bool connect)
	{
		int count = segment.GetCount() / 3;
		for (int i = 0; i < count; i++)
		{
			ArcData arc = ReadAngleEllipse(ref index);
			// Only the first arc of the segment may be joined to the pending start.
			if (connect)
			{
				ConnectTo(arc);
				connect = false;
			}
			AddArc(arc);
		}
		// Clears ready so a later -To command does not connect from the old MoveTo point.
		m_renderer.SetReady(false);
		return index;
	}

	private ArcData ReadAngleEllipse(ref int index)
	{
		PointF center = m_renderer.GetMetrics().GetPoints()[index];
		OverflowState anchor = m_renderer.GetMetrics().GetAnchor(index);
		index = index + 1;
		PointF radius = m_renderer.GetMetrics().GetPoints()[index];
		index = index + 1;
		PointF angles = m_renderer.GetMetrics().GetPoints()[index];
		index = index + 1;

		ArcGeometry arc = new ArcGeometry();
		// Angles are stored scaled by 65536 and mirrored: stored values of 5898240 each give a
		// start of 270 and a sweep of -90 degrees.
		arc.SetStartAngle(360f - angles.X / 65536f);
		arc.SetSweepAngle(-angles.Y / 65536f);
		arc.SetSize(new SizeF(radius.X * 2f, radius.Y * 2f));
		// The radius pair gives half-sizes, so centre (100,50) with radius (20,10) becomes a 40 by
		// 20 box at (80,40).
		arc.SetLocation(new PointF(center.X - radius.X, center.Y - radius.Y));
		return TransformArc(arc, anchor);
	}

	private int AddArcs(PathSegment3 segment, int index, bool clockwise, bool connect)
	{
		int count = segment.GetCount() / 4;
		for (int i = 0; i < count; i++)
		{
			ArcData arc = ReadArc(ref index, clockwise);
			if (connect)
			{
				ConnectTo(arc);
				connect = false;
			}
			AddArc(arc);
		}
		m_renderer.SetReady(false);
		return index;
	}

	private ArcData ReadArc(ref int index, bool clockwise)
	{
		ShapeTransformer layout = m_renderer.GetLayout();

		// Reads four anchored points: two opposite box corners and the rays that fix the start and
		// end angles.
		PointF corner1 = layout.AnchorPoint(m_renderer.GetMetrics().GetPoints()[index], m_renderer.GetMetrics().GetAnchor(index));
		index = index + 1;
		PointF corner2 = layout.AnchorPoint(m_renderer.GetMetrics().GetPoints()[index], m_renderer.GetMetrics().GetAnchor(index));
		index = index + 1;
		PointF startRay = layout.AnchorPoint(m_renderer.GetMetrics().GetPoints()[index], m_renderer.GetMetrics().GetAnchor(index));
		index = index + 1;
		PointF endRay = layout.AnchorPoint(m_renderer.GetMetrics().GetPoints()[index], m_renderer.GetMetrics().GetAnchor(index));
		index = index + 1;

		float left = corner1.X;
		float top = corner1.Y;
		float right = corner2.X;
		float bottom = corner2.Y;
		// Sorts the corners so left is at most right and top at most bottom, whichever corner came
		// first.
		if (corner1.X > corner2.X)
		{
			left = corner2.X;
			right = corner1.X;
		}
		if (corner1.Y > corner2.Y)
		{
			top = corner2.Y;
			bottom = corner1.Y;
		}

		float radiusX = (right - left) * 0.5f;
		float radiusY = (bottom - top) * 0.5f;
		float centerX = left + radiusX;
		float centerY = top + radiusY;

		PointF startVector = new PointF(startRay.X - centerX, startRay.Y - centerY);
		PointF endVector = new PointF(endRay.X - centerX, endRay.Y - centerY);

		// Acos gives 0 to 180 from the ray's x share; a negative y flips it to 360 minus that, so
		// a ray (0,-5) gives 270.
		double startAngle = MathUtil.ToDegrees(Math.Acos(startVector.X / Math.Sqrt((double)startVector.X * startVector.X + (double)startVector.Y * startVector.Y)));
		if (startVector.Y < 0f)
			startAngle = 360d - startAngle;

		double endAngle = MathUtil.ToDegrees(Math.Acos(endVector.X / Math.Sqrt((double)endVector.X * endVector.X + (double)endVector.Y * endVector.Y)));
		if (endVector.Y < 0f)
			endAngle = 360d - endAngle;

		double sweepAngle;
		// Clockwise sweeps are positive and wrap through 360, counter-clockwise ones negative:
		// from 0 to 90 that is 90 clockwise but -270 the other way.
		if (clockwise)
			sweepAngle = endAngle > startAngle ? endAngle - startAngle : 360d - startAngle + endAngle;
		else
			sweepAngle = endAngle >= startAngle ? endAngle - 360d - startAngle : endAngle - startAngle;

		ArcGeometry arc = new ArcGeometry();
		arc.SetStartAngle(startAngle);
		arc.SetSweepAngle(sweepAngle);
		arc.SetSize(new SizeF(right - left, bottom - top));
		arc.SetLocation(new PointF(left, top));
		// The points were already anchored by AnchorPoint, so a neutral anchor is used here.
		return TransformArc(arc, new OverflowState(false, false));
	}

	private int AddQuadrants(PathSegment3 segment, int index, bool xFirst)
	{
		for (int i = 0; i < segment.GetCount(); i++)
		{
			AddArc(ReadQuadrant(ref index, xFirst));
			// Each quadrant alternates between the x-first and y-first form.
			xFirst = !xFirst;
		}
		m_renderer.SetReady(false);
		return index;
	}

	private ArcData ReadQuadrant(ref int index, bool xFirst)
	{
		ShapeTransformer layout = m_renderer.GetLayout();
		float startAngle;
		float sweepAngle;

		PointF start = layout.AnchorPoint(m_renderer.GetOrigin(), m_renderer.GetAnchorMode());
		OverflowState startAnchor = new OverflowState(false, false);
		// The read point becomes the new origin, so consecutive quadrants chain end to start.
		m_renderer.SetOrigin(m_renderer.GetMetrics().GetPoints()[index], m_renderer.GetMetrics().GetAnchor(index));
		PointF end = layout.AnchorPoint(m_renderer.GetOrigin(), m_renderer.GetAnchorMode());
		OverflowState endAnchor = new OverflowState(false, false);
		index = index + 1;

		float radiusX = Math.Abs(end.X - start.X);
		float radiusY = Math.Abs(end.Y - start.Y);
		// x-first puts the ellipse centre at (start.X, end.Y), otherwise at (end.X, start.Y).
		PointF location = xFirst
			? new PointF(start.X - radiusX, end.Y - radiusY)
			: new PointF(end.X - radiusX, start.Y - radiusY);
		SizeF size = new SizeF(radiusX * 2f, radiusY * 2f);

		// Start and sweep pick the quarter joining start to end; start (0,0) to end (10,5) x-first
		// gives centre (0,5), start 270 and sweep 90, ending at (10,5).
		if (start.X < end.X && start.Y < end.Y)
		{
			if (xFirst)
			{
				startAngle = 270f;
				sweepAngle = 90f;
			}
			else
			{
				startAngle = 180f;
				sweepAngle = -90f;
			}
		}
		else if (start.X < end.X && start.Y > end.Y)
		{
			if (xFirst)
			{
				startAngle = 90f;
				sweepAngle = -90f;
			}
			else
			{
				startAngle = 180f;
				sweepAngle = 90f;
			}
		}
		else if (start.X > end.X && start.Y > end.Y)
		{
			if (xFirst)
			{
				startAngle = 90f;
				sweepAngle = 90f;
			}
			else
			{
				startAngle = 0f;
				sweepAngle = -90f;
			}
		}
		else if (start.X > end.X && start.Y < end.Y)
		{
			if (xFirst)
			{
				startAngle = 270f;
				sweepAngle = -90f;
			}
			else
			{
				startAngle = 0f;
				sweepAngle = 90f;
			}
		}
		else
		{
			// Equal x or y gives no quarter ellipse, so a straight cubic with its controls on its
			// ends is returned.
			ArcData line = new ArcData(1);
			PointF first = Transform(start, startAnchor);
			PointF last = Transform(end, endAnchor);
			line.AddSegment(first, first, last, last);
			return line;
		}

		ArcGeometry arc = new ArcGeometry();
		arc.SetLocation(location);
		arc.SetSize(size);
		arc.SetStartAngle(startAngle);
		arc.SetSweepAngle(sweepAngle);
		return TransformArc(arc, startAnchor);
	}

	private void ConnectTo(ArcData arc)
	{
		// A connecting line is added only while the frame has no figures, and not when the arc
		// already starts at the origin.
		if (m_renderer.GetFrameLabel().GetFigureCount() == 0)
		{
			PointF first = arc.GetStart(0);
			PointF origin = m_renderer.GetOrigin();
			if (first.X == origin.X && first.Y == origin.Y)
				return;

			PathShape3 line = new PathShape3();
			line.GetPoints().Add(TransformAutoAnchor(m_renderer.GetOrigin()));
			line.GetPoints().Add(first);
			m_renderer.GetFrameLabel().GetFigures().Add(line);
		}
	}

	private void AddArc(ArcData arc)
	{
		for (int i = 0; i < arc.GetCount(); i++)
			m_renderer.GetFrameLabel().GetFigures().Add(new BezierSegment2(arc, i));
	}

	private static PointF Offset(PointF origin, PointF delta)
	{
		return new PointF(origin.X + delta.X, origin.Y + delta.Y);
	}

	private void Close()
	{
		m_renderer.GetFrameLabel().SetClosed(true);
	}

	/// <summary>
	/// Converts the arc to cubic pieces and maps all four points of every piece with one anchor.
	/// </summary>
	private ArcData TransformArc(ArcGeometry arc, OverflowState anchor)
	{
		ArcData data = arc.ToArcData();
		for (int i = 0; i < data.GetCount(); i++)
		{
			data.SetStart(i, Transform(data.GetStart(i), anchor));
			data.SetControl1(i, Transform(data.GetControl1(i), anchor));
			data.SetControl2(i, Transform(data.GetControl2(i), anchor));
			data.SetEnd(i, Transform(data.GetEnd(i), anchor));
		}
		return data;
	}

	private PointF Transform(PointF point, OverflowState anchor)
	{
		return m_renderer.GetLayout().TransformPoint(point, anchor, false);
	}

	private PointF TransformAutoAnchor(PointF point)
	{
		int width = m_renderer.GetShape().GetCoordWidth();
		int height = m_renderer.GetShape().GetCoordHeight();
		// Derives the anchor from where the point lies within the shape's coordinate width and
		// height.
		return Transform(point, OverflowState.FromPoint(point, width, height));
	}
}
