/*
 * Adds arrowheads to the open figures of a stroked shape and appends them to the caller's shape
 * list. AddArrowheads creates a fresh builder for each shape. Build clones the options, then, for
 * every open, non-empty figure, picks a segment near each end and passes this builder to it as an
 * IAcceptanceRule. CanHandle (polylines) and CanProcess (Bezier curves) read the shared isStart
 * flag to pick that end's settings, shorten the segment by an inset and compute the head angle.
 * AddArrowHead collects filled head figures in arrowShape, or custom shapes in customShapes, and
 * Build wraps both into output shapes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ArrowheadBuilder : IAcceptanceRule
{
	/// <summary>
	/// Result of cloning the caller's options in Build. GetHorizontalPadding supplies the start-end
	/// settings and GetVerticalPadding the end settings.
	/// </summary>
	private LayoutOptions2 options;

	/// <summary>
	/// True while a figure's start is processed and false for its end. The rule callbacks,
	/// GetArrowType and GetCustomArrow all branch on it, so it must be set before each
	/// AddArrowAtEnd call.
	/// </summary>
	private bool isStart;

	/// <summary>
	/// Accumulates one filled figure per built arrowhead; Build later gives each figure its own
	/// shape.
	/// </summary>
	private DrawingShape arrowShape;

	/// <summary>
	/// Shapes built for Custom arrow styles, appended to the output ahead of the standard heads.
	/// </summary>
	private List<DrawingShape> customShapes;

	/// <summary>
	/// Copy of the source stroke switched to a solid dash style; it is the base stroke for custom
	/// arrow shapes.
	/// </summary>
	private NodeWriter2 stroke;

	/// <summary>
	/// Option scale clamped to at least 0.75: 0.5 becomes 0.75, while 1.2 stays 1.2.
	/// </summary>
	private float scale;

	public ArrowheadBuilder()
	{
	}

	public static void AddArrowheads(List<DrawingShape> shapes, DrawingShape shape, LayoutOptions2 layoutOptions)
	{
		// A null options object or an unstroked shape gets no arrowheads.
		if (layoutOptions == null || shape.GetStroke() == null)
		{
			return;
		}
		ArrowheadBuilder builder = new ArrowheadBuilder();
		builder.Build(shapes, shape, layoutOptions);
	}

	public static bool HasVisibleArrow(LayoutOptions2 layoutOptions)
	{
		if (layoutOptions == null)
		{
			return false;
		}
		// Arrows count as hidden only when the unit is Point and neither end has a style. Any
		// other unit counts as visible even when both styles are None.
		if (layoutOptions.GetUnit() == MeasureUnit.Point && layoutOptions.GetHorizontalPadding().GetArrowType() == ArrowHeadStyle.None && layoutOptions.GetVerticalPadding().GetArrowType() == ArrowHeadStyle.None)
		{
			return false;
		}
		return true;
	}

	private void Build(List<DrawingShape> shapes, DrawingShape shape, LayoutOptions2 layoutOptions)
	{
		options = layoutOptions.Clone();
		if (!HasVisibleArrow(options))
		{
			return;
		}
		GroupShapesHandler.Attach(shape.GetPath());
		arrowShape = new DrawingShape();
		arrowShape.SetStroke(shape.GetStroke().Clone());
		scale = ((options.GetScale() > 0.75f) ? options.GetScale() : 0.75f);
		// Minimum extent for AddArrowAtEnd: a segment smaller than the stroke width in both
		// dimensions is skipped.
		float minSize = ((shape.GetStroke() != null) ? shape.GetStroke().GetWidth() : 0f);
		customShapes = new List<DrawingShape>();
		stroke = shape.GetStroke().Copy();
		stroke.SetDashStyle(DashStyle.Solid);
		for (int i = 0; i < shape.GetPath().GetFigureCount(); i++)
		{
			PathFigure figure = shape.GetPath().GetFigures()[i];
			// Closed figures have no free ends, and empty figures have no segment to attach to.
			if (figure.IsClosed() || figure.GetSegmentCount() == 0)
			{
				continue;
			}
			// The start pass runs first, then the end pass.
			isStart = true;
			AddArrowAtEnd(figure, minSize);
			isStart = false;
			AddArrowAtEnd(figure, minSize);
		}
		if (arrowShape.GetPath().GetFigureCount() == 0 && customShapes.Count == 0)
		{
			return;
		}
		// Presizes the output list for every custom shape and head figure about to be appended.
		int capacity = shapes.Count + arrowShape.GetPath().GetFigureCount() + customShapes.Count;
		CollectionHelper.EnsureCapacity(shapes, capacity);
		for (int j = 0; j < customShapes.Count; j++)
		{
			shapes.Add(ShapeFactory3.Create(customShapes[j], false));
		}
		for (int k = 0; k < arrowShape.GetPath().GetFigureCount(); k++)
		{
			DrawingShape arrow = new DrawingShape();
			arrow.GetPath().GetFigures().Add(arrowShape.GetPath().GetFigures()[k]);
			if (shape.GetStroke() != null)
			{
				arrow.SetStroke(shape.GetStroke().Clone());
			}
			arrow.SetStroke(null);
			shapes.Add(ShapeFactory3.Create(arrow, false));
		}
	}

	private void AddArrowAtEnd(PathFigure figure, float minSize)
	{
		// Searches from the relevant end for the first segment whose bounds reach minSize in width
		// or height. With minSize 2, an end segment of 1 x 1.5 is skipped and a 1 x 5 neighbour is
		// chosen. If no segment qualifies, found stays 0 and the outermost segment is used.
		int found = 0;
		int count = figure.GetSegmentCount();
		for (int i = found; i < count; i++)
		{
			// On the end pass the index counts back from the last segment.
			RectangleF bounds = BoundsMeasurer.MeasureShape(figure.GetSegments()[isStart ? i : (count - i - 1)]);
			if (!(bounds.Width < minSize) || !(bounds.Height < minSize))
			{
				found = i;
				break;
			}
		}
		// Passes this builder to the chosen segment as its IAcceptanceRule.
		figure.GetSegments()[isStart ? found : (count - found - 1)].Contains(this);
	}

	bool IAcceptanceRule.CanAccept(PathFigure figure)
	{
		return true;
	}

	bool IAcceptanceRule.CanDecline(PathFigure figure)
	{
		return true;
	}

	bool IAcceptanceRule.CanHandle(PathShape3 line)
	{
		// Fewer than two points cannot define a direction, so no head is added.
		if (line.GetPoints().GetCount() < 2)
		{
			return true;
		}
		ArrowHeadStyle arrowType = GetArrowType();
		if (arrowType == ArrowHeadStyle.None)
		{
			return true;
		}
		int index = Tables2.GetLastIndex(line, isStart);
		PointF tip = line.GetPoints()[index];
		SizeClass arrowWidth;
		SizeClass arrowLength;
		if (isStart)
		{
			arrowWidth = options.GetHorizontalPadding().GetWidth();
			arrowLength = options.GetHorizontalPadding().GetLength();
		}
		else
		{
			arrowWidth = options.GetVerticalPadding().GetWidth();
			arrowLength = options.GetVerticalPadding().GetLength();
		}
		float inset = ArrowheadMetrics.GetArrowInset(arrowType, scale, arrowWidth, arrowLength, Tables2.GetValue(isStart, options));
		// ShortenLine trims the polyline by the inset; when it returns false, no head is drawn.
		if (!ArrowheadMetrics.ShortenLine(line, arrowType, inset, isStart))
		{
			return true;
		}
		// With a negative inset the base point is the third point from that end (index 2, or count
		// minus 3); otherwise it is the outermost point.
		PointF basePoint = ((inset < 0f) ? line.GetPoints()[isStart ? 2 : (line.GetPoints().GetCount() - 3)] : line.GetPoints()[isStart ? 0 : (line.GetPoints().GetCount() - 1)]);
		// A base point on the tip would give a zero direction, so the tip's neighbour is used
		// instead.
		if (basePoint.Equals(tip))
		{
			if (line.GetPoints().GetCount() < 2)
			{
				return false;
			}
			basePoint = line.GetPoints()[index + (isStart ? 1 : (-1))];
		}
		PointF direction = new PointF(tip.X - basePoint.X, tip.Y - basePoint.Y);
		float endAngle = 0f;
		if (direction.X != 0f || direction.Y != 0f)
		{
			endAngle = GetAngle(direction);
		}
		AddArrowHead(tip, endAngle, arrowWidth, arrowLength);
		return true;
	}

	bool IAcceptanceRule.CanProcess(BezierSegment2 curve)
	{
		ArrowHeadStyle arrowType = GetArrowType();
		if (arrowType == ArrowHeadStyle.None)
		{
			return true;
		}
		// Control points are walked from the tip end: forward from the start point, or backward
		// from the end point when step is -1.
		PointF[] points = new PointF[4]
		{
			curve.GetStart(),
			curve.GetControl1(),
			curve.GetControl2(),
			curve.GetEnd()
		};
		int last = points.Length - 1;
		int first = 0;
		int step = 1;
		SizeClass arrowWidth;
		SizeClass arrowLength;
		if (isStart)
		{
			arrowWidth = options.GetHorizontalPadding().GetWidth();
			arrowLength = options.GetHorizontalPadding().GetLength();
		}
		else
		{
			first = last;
			step = -1;
			arrowWidth = options.GetVerticalPadding().GetWidth();
			arrowLength = options.GetVerticalPadding().GetLength();
		}
		PointF tip = points[first];
		PointF next = points[first + step];
		int i = first + step;
		// Skips control points that coincide with the tip. For example, at the start, if points[1]
		// equals points[0], then points[2] is used.
		while (tip == next && i > 0 && i < last)
		{
			i += step;
			next = points[i];
		}
		PointF direction = new PointF(tip.X - next.X, tip.Y - next.Y);
		// When the direction is horizontal, AdjustCurveDirection may replace it with a direction
		// toward a nearby point on the curve.
		if (direction.Y == 0f)
		{
			direction = AdjustCurveDirection(curve, direction, tip);
		}
		// If every control point checked equals the tip, the direction is (0, 0) and no head is
		// added.
		if (direction.IsEmpty)
		{
			return true;
		}
		// Unlike CanHandle, this takes the angle from the unshortened curve and shortens the curve
		// only after the head is placed.
		float endAngle = GetAngle(direction);
		AddArrowHead(tip, endAngle, arrowWidth, arrowLength);
		float inset = ArrowheadMetrics.GetArrowInset(arrowType, scale, arrowWidth, arrowLength, Tables2.GetValue(isStart, options));
		ArrowheadMetrics.ShortenCurve(curve, inset, isStart);
		return true;
	}

	/// <summary>
	/// Angle in degrees from acos of -Y over the vector length, mirrored for negative X: (0,-1)
	/// gives 0, (1,0) gives 90, (0,1) gives 180 and (-1,0) gives 360 - 90 = 270.
	/// </summary>
	private static float GetAngle(PointF direction)
	{
		float angle = (float)MathUtil.ToDegrees(Math.Acos(-direction.Y / (float)Math.Sqrt((double)((float)(direction.X * direction.X) + (float)(direction.Y * direction.Y)))));
		if (direction.X < 0f)
		{
			angle = 360f - angle;
		}
		return angle;
	}

	private PointF AdjustCurveDirection(BezierSegment2 curve, PointF direction, PointF tip)
	{
		// The chord runs from the tip end to the far end. When it is vertical or steeper than 30
		// degrees either way, the direction runs from the tip to the curve point at parameter
		// 0.075 (start) or 0.925 (end).
		LineSegment2 chord = new LineSegment2(isStart ? curve.GetStart() : curve.GetEnd(), isStart ? curve.GetEnd() : curve.GetStart());
		if (chord.IsVertical() || Math.Abs(chord.GetAngle()) > 30f)
		{
			PointF nearPoint = curve.GetPointAt(isStart ? 0.075f : 0.925f);
			return new PointF(tip.X - nearPoint.X, tip.Y - nearPoint.Y);
		}
		return direction;
	}

	private void AddArrowHead(PointF tip, float angle, SizeClass width, SizeClass length)
	{
		List<Geometry> list = new List<Geometry>();
		ArrowHeadStyle arrowType = GetArrowType();
		PathFigure figure = new PathFigure();
		// Standard heads use the scale but at least 2, so a scale of 0.75 gives 2.
		float factor = ((scale > 2f) ? scale : 2f);
		figure.SetFilled(true);
		float scaleX = Tables2.ScaleFactors[(int)width];
		float scaleY = Tables2.ScaleFactors[(int)length];
		// Each style adds its geometry and jumps to the None case, which holds the shared
		// placement step. Custom returns before that step, and an unlisted style throws.
		switch (arrowType)
		{
		case ArrowHeadStyle.Custom:
			AddCustomArrow(angle, tip);
			return;
		case ArrowHeadStyle.Diamond:
			list.Add(new PathShape3(Tables2.DiamondPoints));
			goto case ArrowHeadStyle.None;
		case ArrowHeadStyle.Oval:
			AddOval(list);
			goto case ArrowHeadStyle.None;
		case ArrowHeadStyle.Arrow:
			list.Add(new PathShape3(Tables2.LinePoints));
			goto case ArrowHeadStyle.None;
		case ArrowHeadStyle.Stealth:
			list.Add(new PathShape3(Tables2.ExtendedPoints));
			goto case ArrowHeadStyle.None;
		default:
			throw new InvalidOperationException(StringTable2.Lookup(-2076937358));
		case ArrowHeadStyle.None:
			// When the style really is None, the list is empty and nothing is added.
			if (list.Count == 0)
			{
				return;
			}
			scaleX *= factor;
			scaleY *= factor;
			// Applied in this order: scale to size, shift along Y by GetOffset (non-zero only for
			// Open), rotate by the end angle, then move to the tip.
			TransformMatrix matrix = new TransformMatrix();
			matrix.Scale(scaleX, scaleY, MatrixOrder.Prepend);
			matrix.Translate(0f, GetOffset(arrowType, width, length), MatrixOrder.Append);
			matrix.Rotate(angle, MatrixOrder.Append);
			matrix.Translate(tip.X, tip.Y, MatrixOrder.Append);
			foreach (Geometry item in list)
			{
				item.Apply(matrix);
				figure.GetSegments().Add(item);
			}
			// All pieces of one head go into a single filled figure.
			arrowShape.GetPath().GetFigures().Add(figure);
			break;
		case ArrowHeadStyle.Open:
			// AddOpenArrow already sizes the open outline, so the shared step must not scale it
			// again.
			AddOpenArrow(list, width, length);
			factor = 1f;
			scaleX = 1f;
			scaleY = 1f;
			goto case ArrowHeadStyle.None;
		}
	}

	/// <summary>
	/// Open outline: a two-value PathShape3, an arc, a PathShape3 of length 2 * scale times the
	/// Tables2.OpenArrowLengths entry, then the arc mirrored across the Y axis. Height is at least
	/// 2 * 3.5; scale 2 gives height 7 and halfWidth 0.577 * 7 ≈ 4.04.
	/// </summary>
	private void AddOpenArrow(List<Geometry> list, SizeClass width, SizeClass length)
	{
		SizeF size = Tables2.Sizes[(int)width][(int)length];
		float scaleX = size.Width;
		float scaleY = size.Height;
		float height = ((scale >= 2f) ? scale : 2f) * 3.5f;
		float halfWidth = 0.577f * height;
		list.Add(new PathShape3(new float[2]));
		PointF center = new PointF((halfWidth - scale * 0.25f) * scaleX, (height + scale * 0.433f) * scaleY);
		AddArc(list, center, 330.0, 180.0);
		list.Add(new PathShape3(new float[2]
		{
			0f,
			2f * scale * Tables2.OpenArrowLengths[(int)width][(int)length]
		}));
		center = new PointF(0f - center.X, center.Y);
		AddArc(list, center, 30.0, 180.0);
	}

	/// <summary>
	/// Approximates an arc of a circle with diameter scale around center, over the given angles, as
	/// Bezier segments taken from the arc data.
	/// </summary>
	private void AddArc(List<Geometry> list, PointF center, double startAngle, double sweepAngle)
	{
		ArcGeometry arc = new ArcGeometry();
		arc.SetLocation(new PointF(center.X - scale * 0.5f, center.Y - scale * 0.5f));
		arc.SetSize(new SizeF(scale, scale));
		arc.SetStartAngle(startAngle);
		arc.SetSweepAngle(sweepAngle);
		ArcData arcData = arc.GetArcData();
		for (int i = 0; i < arcData.GetSegmentCount(); i++)
		{
			list.Add(new BezierSegment2(arcData, i));
		}
	}

	/// <summary>
	/// Oval heads use a full circle of diameter 3 centred on the origin; the shared placement step
	/// scales it later.
	/// </summary>
	private static void AddOval(List<Geometry> list)
	{
		ArcGeometry arc = new ArcGeometry();
		arc.SetLocation(new PointF(-1.5f, -1.5f));
		arc.SetSize(new SizeF(3f, 3f));
		arc.SetStartAngle(0.0);
		arc.SetSweepAngle(360.0);
		ArcData arcData = arc.GetArcData();
		for (int i = 0; i < arcData.GetSegmentCount(); i++)
		{
			list.Add(new BezierSegment2(arcData, i));
		}
	}

	/// <summary>
	/// Only Open heads are shifted, by scale times the Tables2.Ratios entry for the width and
	/// length classes.
	/// </summary>
	private float GetOffset(ArrowHeadStyle arrowType, SizeClass width, SizeClass length)
	{
		if (arrowType == ArrowHeadStyle.Open)
		{
			return scale * Tables2.Ratios[(int)width][(int)length];
		}
		return 0f;
	}

	private ArrowHeadStyle GetArrowType()
	{
		if (!isStart)
		{
			return options.GetVerticalPadding().GetArrowType();
		}
		return options.GetHorizontalPadding().GetArrowType();
	}

	private void AddCustomArrow(float angle, PointF tip)
	{
		CustomArrowBase customArrow = GetCustomArrow();
		// A custom arrow of kind None adds nothing, and unknown kinds throw.
		switch (customArrow.GetKind())
		{
		case CustomArrowKind.Shape:
			AddCustomShape((Result)customArrow, tip, angle);
			break;
		default:
			throw new ArgumentOutOfRangeException();
		case CustomArrowKind.None:
			break;
		}
	}

	private CustomArrowBase GetCustomArrow()
	{
		if (!isStart)
		{
			return options.GetVerticalPadding().GetCustomArrow();
		}
		return options.GetHorizontalPadding().GetCustomArrow();
	}

	private void AddCustomShape(Result arrow, PointF tip, float angle)
	{
		if (arrow.GetShape() == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2076937315));
		}
		// The custom shape reuses the source path and receives the placement as its transform
		// rather than having its path changed.
		DrawingShape shape = new DrawingShape(arrow.GetShape().GetPath());
		// Turned 180 degrees relative to the standard heads, then normalized by
		// MathUtil.NormalizeAngle.
		angle = (float)MathUtil.NormalizeAngle(angle - 180f);
		TransformMatrix matrix = new TransformMatrix();
		// Uniform size is the clamped scale times the arrow's own scale, for example 1.5 * 2 = 3.
		float size = scale * arrow.GetScale();
		matrix.Scale(size, size, MatrixOrder.Append);
		matrix.Rotate(angle, MatrixOrder.Append);
		matrix.Translate(tip.X, tip.Y, MatrixOrder.Append);
		shape.SetTransform(matrix);
		ApplyCustomStroke(shape, arrow);
		customShapes.Add(shape);
	}

	private void ApplyCustomStroke(DrawingShape shape, Result arrow)
	{
		// An inheriting arrow gets a clone of the solid stroke copy, or no stroke when that copy
		// is null. Its fill is left untouched.
		if (arrow.InheritsStroke())
		{
			shape.SetStroke(null);
			if (stroke != null)
			{
				shape.SetStroke(stroke.Clone());
			}
			return;
		}
		// Otherwise the stroke width grows with the arrow scale (width 2 at scale 3 becomes 6),
		// the caps, join and miter limit come from the arrow, and the fill is removed.
		shape.SetStroke(stroke.Copy());
		NodeWriter2 shapeStroke = shape.GetStroke();
		shapeStroke.SetWidth(shapeStroke.GetWidth() * arrow.GetScale());
		shape.GetStroke().SetStartCap(arrow.GetStartCap());
		shape.GetStroke().SetEndCap(arrow.GetEndCap());
		shape.GetStroke().SetLineJoin(arrow.GetLineJoin());
		shape.GetStroke().SetMiterLimit(arrow.GetMiterLimit());
		shape.SetFill(null);
	}
}
