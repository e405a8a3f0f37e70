/*
 * Cuts each polyline of a shape's path into separate dash shapes and appends them to the caller's
 * list. Build runs a fresh builder for each call. BuildCore stores the style, cap, pattern and
 * stroke, using black when the shape has no stroke, and then the path calls back into the visitor.
 * BeginFigure records whether the figure is closed. VisitPolyline measures the polyline with
 * Initialize, cuts dashes with CreateSegment or places dots with PointAt, and clears the
 * measurements with Reset. Arc segments yield no dashes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class DashedPathBuilder : IPathVisitor
{
	private PointF[] points; // Массив вершин
	private double[] lengths; // Длины отрезков, вычисляемые как сумма длины предыдущего отрезка и расстояния между вершинами
	private double totalLength; // Полная длина контура
	private DashStyle dashStyle;
	private DashCap dashCap;
	private float[] pattern;
	private IList<Shape2> output;
	private bool closed = false;
	private StrokeStyle stroke;

	public DashedPathBuilder()
	{
	}

	public static void Build(IList<Shape2> shapes, Shape2 shape, DashStyle style, DashCap cap, float[] dashPattern)
	{
		new DashedPathBuilder().BuildCore(shapes, shape, style, cap, dashPattern);
	}

	private void BuildCore(IList<Shape2> shapes, Shape2 shape, DashStyle style, DashCap cap, float[] dashPattern) // Замостить
	{
		dashStyle = style;
		dashCap = cap;
		pattern = dashPattern;
		stroke = shape.GetStroke() != null ? shape.GetStroke() : new StrokeStyle(ColorValue.Black);
		output = shapes;
		shape.GetPath().Accept(this);
	}

	bool IPathVisitor.BeginFigure(PathFigure figure)
	{
		closed = figure.IsClosed();
		return true;
	}

	bool IPathVisitor.EndFigure(PathFigure figure)
	{
		return true;
	}

	bool IPathVisitor.VisitPolyline(FirstDeclaration segment)
	{
		Initialize(segment.GetPoints());
		double start = 0;
		double end = 0;
		int index = 0;
		float patternLength = 0f;
		foreach (float entry in pattern)
		{
			patternLength += entry;
		}
		// Pattern entries are counted in stroke widths; even indices are dashes and odd ones are
		// gaps. The loop stops when the walk reaches the contour end. It never starts when width
		// times the pattern sum is zero, because zero-length steps would not advance. Example:
		// width 2 and pattern {3, 1} on a length of 10 give dashes 0–6 and 8–10.
		while (end < totalLength && stroke.GetWidth() * patternLength > 0f)
		{
			float dash = stroke.GetWidth() * pattern[index];
			end = start + dash;
			if (end > totalLength)
			{
				end = totalLength;
			}
			if (index % 2 == 0)
			{
				PathFigure figure;
				if (dashCap == DashCap.Round && dashStyle == DashStyle.Dot)
				{
					figure = CreateDot(new SizeF(stroke.GetWidth(), stroke.GetWidth()), PointAt(Math.Min(start + stroke.GetWidth(), totalLength)));
				}
				else if (dashCap == DashCap.Flat)
				{
					var dashPoints = CreateSegment(start, end);
					figure = new PathFigure();
					figure.Segments().Add(new FirstDeclaration(dashPoints, false));
				}
				else
				{
					break;
				}
				Shape2 dashShape = new Shape2();
				dashShape.SetStroke(stroke);
				dashShape.SetFill(stroke.CreateFill());
				dashShape.GetPath().Figures().Add(figure);
				dashShape = PathFlattener2.CloneShape(dashShape, false);
				if (dashCap == DashCap.Flat)
				{
					dashShape = OutlineBuilder.CreateOutlined(dashShape);
				}
				output.Add(dashShape);
			}
			start = end;
			index = index == pattern.Length - 1 ? 0 : index + 1;
		}
		// Initialize adds to totalLength, so without this reset the next polyline would start from
		// the previous one's length.
		Reset();
		return true;
	}

	bool IPathVisitor.VisitArc(ArcSegment segment)
	{
		return true;
	}

	private static PathFigure CreateDot(SizeF size, PointF center)
	{
		var builder = new EllipseBuilder();
		builder.SetStartAngle(0);
		builder.SetSweepAngle(360);
		builder.SetSize(size);
		builder.SetLocation(new PointF(center.X - size.Width / 2, center.Y - size.Height / 2));
		PointQuad quad = builder.GetQuad();
		var figure = new PathFigure();
		figure.SetFilled(true);
		for (int i = 0; i < quad.Count(); ++i)
		{
			figure.Segments().Add(new ArcSegment(quad, i));
		}
		return figure;
	}

	/// <summary>
	/// Stores each vertex's running distance from the start and repeats the first vertex at the end
	/// of a closed figure. A closed unit square of four points gives 0, 1, 2, 3, 4 and totalLength
	/// 4; open, it stops at 3. BeginFigure must run first because it sets closed.
	/// </summary>
	private void Initialize(PathBuilder2 path)
	{
		points = new PointF[closed ? (path.Count() + 1) : path.Count()];
		path.CopyTo(points, 0);
		if (closed)
		{
			points[path.Count()] = points[0];
		}
		lengths = new double[points.Length];
		lengths[0] = 0;
		for (int i = 1; i <= path.Count(); ++i)
		{
			if (!closed && i == path.Count())
			{
				break;
			}
			int current = (i == path.Count()) ? 0 : (i);
			int previous = i - 1;
			totalLength += GeometryUtil.Distance(path[previous], path[current]);
			lengths[i] = totalLength;
		}
	}

	// Создание отрезка контура между расстояниями start и end от начала
	private PathBuilder2 CreateSegment(double start, double end)
	{
		int i;
		PointF point, previous;
		var segment = new PathBuilder2();
		double length = 0;
		point = previous = points[0];
		bool atEnd = false;
		// Pass 0 finds the start point and pass 1 the end point. In pass 1 each vertex whose
		// running length lies strictly between start and end is added, so the dash follows
		// corners. On the square above, 0.5 to 2.5 yields the point at 0.5, vertices 1 and 2, and
		// the point at 2.5.
		for (int pass = 0; pass < 2; ++pass)
		{
			double distance = !atEnd ? start : end;
			for (i = 0; i < points.Length; ++i)
			{
				if (distance > lengths[i])
				{
					if (atEnd && start < lengths[i])
					{
						segment.Add(points[i]);
					}
				}
				else
				{
					if (distance == lengths[i])
					{
						point = previous = points[i];
						length = lengths[i];
					}
					else
					{
						point = points[i];
						previous = points[i - 1];
						length = lengths[i];
					}
					break;
				}
			}
			// The point lies length - distance back from vertex point toward previous; an exact
			// hit on a vertex gives an offset of zero.
			PointF position = MoveAlong(previous, point, length - distance);
			segment.Add(position);
			atEnd = true;
		}
		return segment;
	}

	private void Reset()
	{
		points = null;
		lengths = null;
		totalLength = 0;
	}

	// Поиск точки (отрезка) на контуре с заданной длиной от начала
	private PointF PointAt(double distance)
	{
		double length = 0;
		PointF point = points[0], previous = point;
		for (int i = 0; i < points.Length; ++i)
		{
			if (distance > lengths[i])
			{
				continue;
			}
			if (distance == lengths[i])
			{
				point = points[i];
				previous = points[i];
				length = lengths[i];
			}
			else
			{
				point = points[i];
				previous = points[i - 1];
				length = lengths[i];
			}
			break;
		}
		return MoveAlong(previous, point, length - distance);
	}

	/// <summary>
	/// Vector is defined by (from, to)
	/// </summary>
	private static PointF MoveAlong(PointF from, PointF to, double distance)
	{
		if (GeometryUtil.AreEqual(to, from))
		{
			return to;
		}
		Line2D line = new Line2D(from, to);
		PointF[] result = new PointF[1];
		// The direction comes from the Y sign of the from-to vector, or from its X sign on a
		// horizontal segment; equal points return to as it is.
		int sign = Math.Sign(to.Y - from.Y);
		sign = sign != 0 ? sign : Math.Sign(to.X - from.X);
		line.PointAtDistance(to, -sign * (float)distance, result);
		return result[0];
	}
}
