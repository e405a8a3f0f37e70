/*
 * Geometry helpers for drawing shapes: line and circle intersection, bounding boxes of point sets,
 * where arrowheads sit on a line, how large they are, the bounds of curve, arc, spline and
 * connector outlines, and the outline of a block arrow. The building blocks feed the larger
 * methods. IntersectLineCircle and IsWithinRange serve ComputeTangentPoints, BoundsOfPoints merges
 * corners for GetInflatedBounds and GetBoundsWithMargin, and ComputeArrowSizes supplies
 * GetMarginInsets. Some methods change the shape they get: PlaceArrowheads writes startPoint and
 * endPoint, and GetLabelBounds sets the shape's X and Y scale before it reads them back.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Cells.GridDesktop;

internal partial struct BrushTransforms
{
	/// <summary>
	/// Returns the two ends of a segment of the given length, centred on (centerX, centerY) and
	/// perpendicular to the line through (x1,y1)-(x2,y2). Lines that are nearly horizontal or
	/// nearly vertical, with a difference under 1 unit, are handled on their own, so the slope
	/// formula below never divides by a near-zero run or rise.
	/// </summary>
	private static PointF[] ComputeTangentPoints(double x1, double y1, double centerX, double centerY, double length, double x2, double y2, double mode)
	{
		PointF[] result;
		// A nearly horizontal line gets a vertical segment. For example, center (10,20) and length
		// 6 give (10,17) and (10,23).
		if (Math.Abs(y2 - y1) < 1.0)
		{
			result = new PointF[]
			{
				new PointF((float)centerX, (float)(centerY - length / 2.0)),
				new PointF((float)centerX, (float)(centerY + length / 2.0))
			};
		}
		else if (Math.Abs(x2 - x1) < 1.0)
		{
			// A nearly vertical line gets a horizontal segment of the same half-length on each
			// side of the center.
			result = new PointF[]
			{
				new PointF((float)(centerX - length / 2.0), (float)centerY),
				new PointF((float)(centerX + length / 2.0), (float)centerY)
			};
		}
		else
		{
			// The normal has slope -1/slope and passes through the center. The earlier branches
			// make sure neither slope nor run is near zero here.
			double slope = (y2 - y1) / (x2 - x1);
			double intercept = y1 - slope * x1;
			double normalSlope = -1.0 / slope;
			double normalIntercept = centerY - normalSlope * centerX;
			double[] points;
			// With mode 0 the segment is centred on the given center. Any other mode moves the
			// centre to where the original line crosses a circle of radius length/2 around that
			// center.
			if (mode == 0.0)
			{
				points = BrushTransforms.IntersectLineCircle(normalSlope, normalIntercept, centerX, centerY, length / 2.0);
			}
			else
			{
				double[] crossing = BrushTransforms.IntersectLineCircle(slope, intercept, centerX, centerY, length / 2.0);
				// Of the two crossings, the one whose coordinate lies between the endpoints is
				// used. X and Y are chosen separately, so they can come from different crossings.
				double footX = (BrushTransforms.IsWithinRange(crossing[0], x1, x2) ? crossing[0] : crossing[2]);
				double footY = (BrushTransforms.IsWithinRange(crossing[1], y1, y2) ? crossing[1] : crossing[3]);
				double footIntercept = footY - normalSlope * footX;
				points = BrushTransforms.IntersectLineCircle(normalSlope, footIntercept, footX, footY, length / 2.0);
			}
			result = new PointF[]
			{
				new PointF((float)points[0], (float)points[1]),
				new PointF((float)points[2], (float)points[3])
			};
		}
		return result;
	}

	/// <summary>
	/// True when value lies in the closed interval between first and second, whichever order they
	/// are given in. The endpoints count as inside.
	/// </summary>
	internal static bool IsWithinRange(double value, double first, double second)
	{
		double low = Math.Min(first, second);
		double high = Math.Max(first, second);
		bool result;
		if (value < low)
		{
			result = false;
		}
		else if (value > high)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Solves y = slope*x + intercept against the circle of the given center and radius by the
	/// quadratic a*x^2 + b*x + c = 0. Returns {x1, y1, x2, y2} with the smaller-root point first
	/// when a &gt; 0, which always holds because a = 1 + slope^2.
	/// </summary>
	internal static double[] IntersectLineCircle(double slope, double intercept, double centerX, double centerY, double radius)
	{
		double a = 1.0 + slope * slope;
		double b = 2.0 * slope * intercept - 2.0 * centerX - 2.0 * centerY * slope;
		double c = centerX * centerX + centerY * centerY + intercept * intercept - radius * radius - 2.0 * centerY * intercept;
		// If the line misses the circle the discriminant is negative, and Math.Sqrt returns NaN,
		// so all four values come back NaN. A tangent line returns the same point twice.
		double firstX = (-b - Math.Sqrt(b * b - 4.0 * a * c)) / (2.0 * a);
		double secondX = (-b + Math.Sqrt(b * b - 4.0 * a * c)) / (2.0 * a);
		double firstY = slope * firstX + intercept;
		double secondY = slope * secondX + intercept;
		return new double[]
		{
			firstX,
			firstY,
			secondX,
			secondY
		};
	}

	/// <summary>
	/// Smallest rectangle holding all points. Width and height are rounded up to whole units, with
	/// a small tolerance, and are never less than 1.
	/// </summary>
	internal static RectangleF BoundsOfPoints(PointF[] points)
	{
		float minX = 0f;
		float maxX = 0f;
		float minY = 0f;
		float maxY = 0f;
		// An empty array leaves all extents at 0, so the result is a 1x1 rectangle at the origin.
		if (points.Length != 0)
		{
			minX = points[0].X;
			maxX = points[0].X;
			minY = points[0].Y;
			maxY = points[0].Y;
		}
		for (int i = 1; i < points.Length; i++)
		{
			PointF pointF = points[i];
			if (pointF.X < minX)
			{
				minX = pointF.X;
			}
			if (pointF.X > maxX)
			{
				maxX = pointF.X;
			}
			if (pointF.Y < minY)
			{
				minY = pointF.Y;
			}
			if (pointF.Y > maxY)
			{
				maxY = pointF.Y;
			}
		}
		float left = minX;
		float top = minY;
		// The 1E-05 tolerance stops float noise from adding a unit. A span of 3.000004 gives
		// ceil(2.999994) = 3, while a span of 3.2 gives 4.
		float width = (float)Math.Ceiling((double)(maxX - left) - 1E-05);
		// A zero span, or anything within the tolerance of zero, becomes 1 so the rectangle is
		// never empty.
		if (width == 0f)
		{
			width = 1f;
		}
		float height = (float)Math.Ceiling((double)(maxY - top) - 1E-05);
		if (height == 0f)
		{
			height = 1f;
		}
		return new RectangleF(left, top, width, height);
	}

	/// <summary>
	/// Removes every null entry from the caller's list in place, then copies the rest into an
	/// array. Entries that are not PointF throw InvalidCastException when cast.
	/// </summary>
	internal static PointF[] ToPointArray(ArrayList points)
	{
		for (int i = 0; i < points.Count; i++)
		{
			if (points[i] == null)
			{
				points.RemoveAt(i);
				// After a removal the next item has moved into slot i, so the index steps back to
				// check that slot again.
				i--;
			}
		}
		PointF[] array = new PointF[points.Count];
		for (int j = 0; j < points.Count; j++)
		{
			array[j] = (PointF)points[j];
		}
		return array;
	}

	/// <summary>
	/// Sets shape.startPoint and shape.endPoint to opposite corners of the render bounds. Each
	/// point is pulled inward by half the bckf() value when that end has no head, or moved along
	/// the diagonal by the head's length when it has one. Nothing changes when outline.bcjx() is
	/// true.
	/// </summary>
	internal static void PlaceArrowheads(Shape2 shape)
	{
		ArrowSpec outline = shape.GetOutline();
		if (!outline.bcjx())
		{
			float lineWidth = outline.bckf();
			RectangleF bounds = shape.GetRenderBounds();
			float height = bounds.Height;
			bounds = shape.GetRenderBounds();
			// The angle is the slope of the bounds' diagonal, and diagonal is its length. For a
			// 30x40 box the angle is atan(40/30), about 53.13 degrees, and the diagonal is 50.
			double angle = Math.Atan((double)(height / bounds.Width));
			bounds = shape.GetRenderBounds();
			double widthSquared = Math.Pow((double)bounds.Width, 2.0);
			bounds = shape.GetRenderBounds();
			double diagonal = Math.Sqrt(widthSquared + Math.Pow((double)bounds.Height, 2.0));
			// Half the bckf() value split into x and y parts. With bckf() = 4 in the 30x40 box,
			// offsetX = 2*sin(53.13) = 1.6 and offsetY = 2*cos(53.13) = 1.2.
			double offsetX = lineWidth / 2f * Math.Sin(angle);
			double offsetY = lineWidth / 2f * Math.Cos(angle);
			double startLength = 0.0;
			// Head length at the start, taken from bckg(). Oval uses sqrt(2) times the bckf()
			// value, and any head type not listed keeps 0.
			switch (outline.bckg())
			{
			case ArrowHeadType.Triangle:
			case ArrowHeadType.Stealth:
			case ArrowHeadType.Open:
				startLength = lineWidth;
				break;
			case ArrowHeadType.Oval:
				startLength = Math.Sqrt(2.0) * lineWidth;
				break;
			case ArrowHeadType.Diamond:
				startLength = lineWidth;
				break;
			}
			bounds = shape.GetRenderBounds();
			// Projects the head length onto the axes along the diagonal. Length 4 in the 30x40 box
			// gives dx = 30*4/50 = 2.4 and dy = 40*4/50 = 3.2.
			double startDx = bounds.Width * startLength / diagonal;
			bounds = shape.GetRenderBounds();
			double startDy = bounds.Height * startLength / diagonal;
			double startTipX;
			double startBaseX;
			// nesting picks the start corner. With 1 or 2 it is on the left edge, otherwise on the
			// right; with 1 or 4 it is on the top edge, otherwise on the bottom. The end
			// conditions below choose the opposite corner for values 1 to 4.
			if (shape.nesting == 1 || shape.nesting == 2)
			{
				bounds = shape.GetRenderBounds();
				startTipX = bounds.X + offsetX;
				bounds = shape.GetRenderBounds();
				startBaseX = bounds.X + startDx;
			}
			else
			{
				bounds = shape.GetRenderBounds();
				startTipX = bounds.Right - offsetX;
				bounds = shape.GetRenderBounds();
				startBaseX = bounds.Right - startDx;
			}
			double startTipY;
			double startBaseY;
			if (shape.nesting == 1 || shape.nesting == 4)
			{
				bounds = shape.GetRenderBounds();
				startTipY = bounds.Y + offsetY;
				bounds = shape.GetRenderBounds();
				startBaseY = bounds.Y + startDy;
			}
			else
			{
				bounds = shape.GetRenderBounds();
				startTipY = bounds.Bottom - offsetY;
				bounds = shape.GetRenderBounds();
				startBaseY = bounds.Bottom - startDy;
			}
			// With no head the line reaches the inset tip. With a head it stops at the head's base
			// so the head can fill the rest.
			if (outline.bckg() == ArrowHeadType.None)
			{
				shape.startPoint = new PointF((float)startTipX, (float)startTipY);
			}
			else
			{
				shape.startPoint = new PointF((float)startBaseX, (float)startBaseY);
			}
			double endLength = 0.0;
			// The same length table as for the start, applied to the end head type from bckj().
			switch (outline.bckj())
			{
			case ArrowHeadType.Triangle:
			case ArrowHeadType.Stealth:
			case ArrowHeadType.Open:
				endLength = lineWidth;
				break;
			case ArrowHeadType.Oval:
				endLength = Math.Sqrt(2.0) * lineWidth;
				break;
			case ArrowHeadType.Diamond:
				endLength = lineWidth;
				break;
			}
			bounds = shape.GetRenderBounds();
			double endDx = bounds.Width * endLength / diagonal;
			bounds = shape.GetRenderBounds();
			double endDy = bounds.Height * endLength / diagonal;
			double endTipX;
			double endBaseX;
			// End corner: left for nesting 3 or 4, top for 3 or 2. For nesting 1 this is
			// bottom-right, opposite the start's top-left.
			if (shape.nesting == 3 || shape.nesting == 4)
			{
				bounds = shape.GetRenderBounds();
				endTipX = bounds.X + offsetX;
				bounds = shape.GetRenderBounds();
				endBaseX = bounds.X + endDx;
			}
			else
			{
				bounds = shape.GetRenderBounds();
				endTipX = bounds.Right - offsetX;
				bounds = shape.GetRenderBounds();
				endBaseX = bounds.Right - endDx;
			}
			double endTipY;
			double endBaseY;
			if (shape.nesting == 3 || shape.nesting == 2)
			{
				bounds = shape.GetRenderBounds();
				endTipY = bounds.Y + offsetY;
				bounds = shape.GetRenderBounds();
				endBaseY = bounds.Y + endDy;
			}
			else
			{
				bounds = shape.GetRenderBounds();
				endTipY = bounds.Bottom - offsetY;
				bounds = shape.GetRenderBounds();
				endBaseY = bounds.Bottom - endDy;
			}
			if (outline.bckj() == ArrowHeadType.None)
			{
				shape.endPoint = new PointF((float)endTipX, (float)endTipY);
				return;
			}
			shape.endPoint = new PointF((float)endBaseX, (float)endBaseY);
		}
	}

	/// <summary>
	/// Bounds of the shape's curve outline. A rectangle is built from GetLeft/GetTop and the size
	/// from GetBounds, passed to CurvedPathBuilder.bhiv, and the bounds of the first path returned
	/// are measured.
	/// </summary>
	internal static RectangleF GetCurveBounds(Shape2 shape)
	{
		float left = shape.GetLeft();
		float top = shape.GetTop();
		RectangleF bounds = shape.GetBounds();
		float width = bounds.Width;
		bounds = shape.GetBounds();
		float height = bounds.Height;
		RectangleF area = new RectangleF(left, top, width, height);
		GraphicsPath[] paths = CurvedPathBuilder.bhiv(shape, area);
		// Only the first path is measured, so a path array with no elements would throw here.
		return ImageTextHelper.GetPathBounds(paths[0]);
	}

	/// <summary>
	/// Same method as GetCurveBounds, but the path comes from PathRenderer.bdxp.
	/// </summary>
	internal static RectangleF GetArcBounds(Shape2 shape)
	{
		float left = shape.GetLeft();
		float top = shape.GetTop();
		RectangleF bounds = shape.GetBounds();
		float width = bounds.Width;
		bounds = shape.GetBounds();
		float height = bounds.Height;
		// A zero width is replaced by the value from GetSweepFraction(shape.model, true) before
		// the path is built.
		if (width == 0f)
		{
			width = (float)BrushTransforms.GetSweepFraction(shape.model, true);
		}
		RectangleF area = new RectangleF(left, top, width, height);
		GraphicsPath[] paths = PathRenderer.bdxp(shape, area);
		return ImageTextHelper.GetPathBounds(paths[0]);
	}

	/// <summary>
	/// Same method as GetCurveBounds, with the path built by SplinePathBuilder.brrm.
	/// </summary>
	internal static RectangleF GetSplineBounds(Shape2 shape)
	{
		float left = shape.GetLeft();
		float top = shape.GetTop();
		RectangleF bounds = shape.GetBounds();
		float width = bounds.Width;
		bounds = shape.GetBounds();
		float height = bounds.Height;
		RectangleF area = new RectangleF(left, top, width, height);
		GraphicsPath[] paths = SplinePathBuilder.brrm(shape, area);
		return ImageTextHelper.GetPathBounds(paths[0]);
	}

	/// <summary>
	/// Union of the connector's outline bounds, grown by half the bckf() value, and the rectangle
	/// from GetShapeBounds. The result is snapped to whole units through BoundsOfPoints.
	/// </summary>
	internal static RectangleF GetInflatedBounds(Shape2 shape)
	{
		GraphicsPath[] paths = null;
		RectangleF bounds = shape.GetBounds();
		float left = bounds.X;
		bounds = shape.GetBounds();
		float top = bounds.Y;
		bounds = shape.GetBounds();
		float width = bounds.Width;
		bounds = shape.GetBounds();
		RectangleF area = new RectangleF(left, top, width, bounds.Height);
		// Only BentConnector2, 3 and 4 build a path. Every other style, or an empty path array,
		// falls back to the plain shape bounds.
		switch (shape.GetStyle())
		{
		case ShapeKind2.BentConnector2:
			paths = ShapeBoundsHelper.bisu(shape, area);
			break;
		case ShapeKind2.BentConnector3:
			paths = FlowchartBoundsHelper.abvq(shape, area);
			break;
		case ShapeKind2.BentConnector4:
			paths = TextBoundsHelper.bezv(shape, area);
			break;
		}
		RectangleF outlineBounds;
		if (paths != null && paths.Length != 0)
		{
			outlineBounds = ImageTextHelper.GetPathBounds(paths[0]);
		}
		else
		{
			bounds = shape.GetBounds();
			float x = bounds.X;
			bounds = shape.GetBounds();
			float y = bounds.Y;
			bounds = shape.GetBounds();
			float w = bounds.Width;
			bounds = shape.GetBounds();
			outlineBounds = new RectangleF(x, y, w, bounds.Height);
		}
		// Inflate grows each side by the amount given. With bckf() = 4, each edge moves out 2 and
		// the width and height grow by 4.
		outlineBounds.Inflate(shape.GetOutline().bckf() / 2f, shape.GetOutline().bckf() / 2f);
		// The four corners of each rectangle go into one array, so BoundsOfPoints returns the box
		// that encloses both.
		RectangleF endBounds = BrushTransforms.GetShapeBounds(shape);
		PointF[] corners = new PointF[8];
		corners[0] = new PointF(outlineBounds.Left, outlineBounds.Top);
		corners[1] = new PointF(outlineBounds.Right, outlineBounds.Top);
		corners[2] = new PointF(outlineBounds.Left, outlineBounds.Bottom);
		corners[3] = new PointF(outlineBounds.Right, outlineBounds.Bottom);
		corners[4] = new PointF(endBounds.Left, endBounds.Top);
		corners[5] = new PointF(endBounds.Right, endBounds.Top);
		corners[6] = new PointF(endBounds.Left, endBounds.Bottom);
		corners[7] = new PointF(endBounds.Right, endBounds.Bottom);
		return BrushTransforms.BoundsOfPoints(corners);
	}

	/// <summary>
	/// True only for StraightConnector1 and BentConnector2 to BentConnector5.
	/// </summary>
	private static bool UsesCustomEndCap(Shape2 shape)
	{
		ShapeKind2 style = shape.GetStyle();
		if (style == ShapeKind2.StraightConnector1 || style == ShapeKind2.BentConnector2 || style == ShapeKind2.BentConnector3 || style == ShapeKind2.BentConnector4 || style == ShapeKind2.BentConnector5)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same union method as GetInflatedBounds, for any style whose path comes from
	/// PathPointHelper.ayib. The second rectangle here comes from GetLineEndBounds, which is also
	/// given the inflated outline.
	/// </summary>
	internal static RectangleF GetBoundsWithMargin(Shape2 shape)
	{
		float left = shape.GetLeft();
		float top = shape.GetTop();
		RectangleF bounds = shape.GetBounds();
		float width = bounds.Width;
		bounds = shape.GetBounds();
		float height = bounds.Height;
		RectangleF area = new RectangleF(left, top, width, height);
		// Only the first path returned by ayib is measured.
		RectangleF outlineBounds = ImageTextHelper.GetPathBounds(PathPointHelper.ayib(shape, area)[0]);
		outlineBounds.Inflate(shape.GetOutline().bckf() / 2f, shape.GetOutline().bckf() / 2f);
		// Computed after inflation, so it sees the bounds that already include half the bckf()
		// value.
		RectangleF endBounds = BrushTransforms.GetLineEndBounds(shape, outlineBounds);
		return BrushTransforms.BoundsOfPoints(new PointF[]
		{
			new PointF(outlineBounds.Left, outlineBounds.Top),
			new PointF(outlineBounds.Right, outlineBounds.Top),
			new PointF(outlineBounds.Left, outlineBounds.Bottom),
			new PointF(outlineBounds.Right, outlineBounds.Bottom),
			new PointF(endBounds.Left, endBounds.Top),
			new PointF(endBounds.Right, endBounds.Top),
			new PointF(endBounds.Left, endBounds.Bottom),
			new PointF(endBounds.Right, endBounds.Bottom)
		});
	}

	/// <summary>
	/// Width and height of the box around the shape's bounds after rotation by GetAngle(). The
	/// result is always placed at the origin.
	/// </summary>
	internal static RectangleF GetRotatedBounds(Shape2 shape)
	{
		RectangleF bounds = shape.GetBounds();
		float angle = shape.GetAngle();
		double width = bounds.Width;
		double height = bounds.Height;
		// diagonalAngle cancels out of tilt below: tilt = angle + 90 - quadrantEnd. A 0x0 bounds
		// still makes it NaN through 0/0, and the NaN carries into both outputs.
		double diagonalAngle = AngleMath2.buoa(Math.Atan((double)bounds.Height / (double)bounds.Width));
		double totalAngle = diagonalAngle + angle;
		double quadrantEnd;
		if (angle <= 90f)
		{
			quadrantEnd = 90.0;
		}
		else if (angle > 90f && angle <= 180f)
		{
			quadrantEnd = 180.0;
		}
		else if (angle > 180f && angle <= 270f)
		{
			quadrantEnd = 270.0;
		}
		else
		{
			quadrantEnd = 360.0;
		}
		double remainder = quadrantEnd - totalAngle;
		// Reduces the angle into its quadrant. Angle 120 gives quadrantEnd 180 and tilt 30. Angles
		// of 90 or less, negatives included, keep tilt equal to the angle.
		double tilt = 90.0 - diagonalAngle - remainder;
		double sideA;
		double sideB;
		// In the second and fourth quadrants width and height swap roles, so the same sin/cos sums
		// can be used with the reduced tilt.
		if (angle <= 90f)
		{
			sideA = width;
			sideB = height;
		}
		else if (angle > 90f && angle <= 180f)
		{
			sideA = height;
			sideB = width;
		}
		else if (angle > 180f && angle <= 270f)
		{
			sideA = width;
			sideB = height;
		}
		else
		{
			sideA = height;
			sideB = width;
		}
		double heightPartA = sideA * Math.Sin(AngleMath2.bunz(tilt));
		double heightPartB = sideB * Math.Cos(AngleMath2.bunz(tilt));
		double rotatedHeight = heightPartA + heightPartB;
		double widthPartA = sideA * Math.Cos(AngleMath2.bunz(tilt));
		double widthPartB = sideB * Math.Sin(AngleMath2.bunz(tilt));
		double rotatedWidth = widthPartA + widthPartB;
		// Standard projection of a rotated rectangle: height = a*sin + b*cos and width = a*cos +
		// b*sin.
		return new RectangleF(0f, 0f, (float)rotatedWidth, (float)rotatedHeight);
	}

	/// <summary>
	/// Box spanning from the shape's cell position to its label position. A 5-unit margin is added
	/// to each dimension, and the row and column spans are stored as the shape's X and Y scale.
	/// </summary>
	internal static RectangleF GetLabelBounds(Shape2 shape, bool applyScale)
	{
		RectangleF bounds;
		float spanX;
		float spanY;
		float offsetX;
		float offsetY;
		int depth = shape.GetDepth();
		int order = shape.GetOrder();
		int column = shape.GetColumnIndex();
		int row = shape.GetRowIndex();
		float width;
		// When depth+1 is at or before the column, the span is added to the shape width. Otherwise
		// the larger of span and shape width is used. For example, span 40 with width 30 gives 45
		// in the second case.
		if (depth + 1 <= column)
		{
			spanX = shape.ComputeRowSpan(depth + 1, 0, column, shape.GetModelCount());
			bounds = shape.GetBounds();
			width = spanX + bounds.Width + 5f;
		}
		else
		{
			// The same ComputeRowSpan call with its argument pairs swapped, so the span runs from
			// the column back to depth+1.
			spanX = shape.ComputeRowSpan(column, shape.GetModelCount(), depth + 1, 0);
			width = spanX + 5f;
			bounds = shape.GetBounds();
			if (bounds.Width > spanX)
			{
				bounds = shape.GetBounds();
				width = bounds.Width + 5f;
			}
		}
		float height;
		if (order <= row)
		{
			spanY = shape.ComputeColumnSpan(order, 0, row, shape.GetModalraRex());
			bounds = shape.GetBounds();
			height = spanY + bounds.Height + 5f;
		}
		else
		{
			spanY = shape.ComputeColumnSpan(row, shape.GetModalraRex(), order, 0);
			height = spanY + 5f;
			bounds = shape.GetBounds();
			if (bounds.Height > spanY)
			{
				bounds = shape.GetBounds();
				height = bounds.Height + 5f;
			}
		}
		// These must run before the applyScale block, which reads the values back through
		// GetScaleX and GetScaleY.
		shape.SetScaleX(spanX);
		shape.SetScaleY(spanY);
		bounds = shape.GetBounds();
		float left = bounds.X;
		bounds = shape.GetBounds();
		RectangleF result = new RectangleF(left, bounds.Y, width, height);
		if (applyScale)
		{
			// Shifts the box left, up, both, or neither by the stored spans. The choice depends on
			// which side of the column and row the depth+1 and order fall.
			if (shape.GetOrder() > shape.GetRowIndex() && shape.GetDepth() + 1 <= shape.GetColumnIndex())
			{
				offsetX = -shape.GetScaleX();
				offsetY = 0f;
			}
			else if (shape.GetDepth() + 1 > shape.GetColumnIndex() && shape.GetOrder() <= shape.GetRowIndex())
			{
				offsetX = 0f;
				offsetY = -shape.GetScaleY();
			}
			else if (shape.GetDepth() + 1 > shape.GetColumnIndex() && shape.GetOrder() > shape.GetRowIndex())
			{
				offsetX = 0f;
				offsetY = 0f;
			}
			else
			{
				offsetX = -shape.GetScaleX();
				offsetY = -shape.GetScaleY();
			}
			result.X += offsetX;
			result.Y += offsetY;
		}
		return result;
	}

	/// <summary>
	/// Polygon of a block arrow inside the area, rotated about its centre. adjustments.avsr[0] sets
	/// the shaft thickness and avsr[1] the head size, both per 100000 of the area. Default values
	/// of 50000 are used when fewer than two values are given.
	/// </summary>
	internal static RectangleF BuildCalloutOutline(RectangleF area, AdjustValues adjustments, int direction, int rotation)
	{
		float scale = 100000f;
		float shaftHeight = 1f;
		float headStart = 1f;
		ArrayList points = new ArrayList();
		// Width-to-height ratio, clamped to 1 for tall areas, so the head length is measured
		// against the shorter side.
		float ratio = area.Width / area.Height;
		if (adjustments != null)
		{
			if (adjustments.avsr.Count > 1)
			{
				shaftHeight = area.Height * Convert.ToSingle(adjustments.avsr[0]) / scale;
				if (area.Width < area.Height)
				{
					ratio = 1f;
				}
				// Example for a 200x100 area with both values 50000: shaftHeight = 100*0.5 = 50,
				// ratio 2, and headStart = 200*(1 - 50000/200000) = 150, so the head covers the
				// last 50 units.
				headStart = area.Width * (1f - Convert.ToSingle(adjustments.avsr[1]) / (scale * ratio));
			}
			else
			{
				shaftHeight = area.Height * (50000f / scale);
				if (area.Width < area.Height)
				{
					ratio = 1f;
				}
				headStart = area.Width * (1f - 50000f / (scale * ratio));
			}
		}
		else
		{
			shaftHeight = area.Height * (50000f / scale);
			if (area.Width < area.Height)
			{
				ratio = 1f;
			}
			headStart = area.Width * (1f - 50000f / (scale * ratio));
		}
		// A zero shaft with a zero head-size value gives headStart equal to the width, and then a
		// four-point shape is drawn.
		if (shaftHeight <= 0f && headStart == area.Width)
		{
			points.Add(new PointF(area.X, area.Height / 2f + area.Y));
			points.Add(new PointF(area.Width + area.X, area.Y));
			points.Add(new PointF(area.Width + area.X, area.Height / 2f + area.Y));
			points.Add(new PointF(area.Width + area.X, area.Height + area.Y));
		}
		else if (shaftHeight <= 0f && headStart <= 0f)
		{
			// A zero shaft with a head as long as the whole width collapses to a single triangle.
			points.Add(new PointF(area.X, area.Y));
			points.Add(new PointF(area.Width + area.X, area.Height / 2f + area.Y));
			points.Add(new PointF(area.X, area.Height + area.Y));
		}
		else
		{
			// Directions 1 and 2 give the same arrow pointing right, with the head from headStart
			// to the right edge. 3 and 4 both point left. Any other value adds no points.
			switch (direction)
			{
			case 1:
				points.Add(new PointF(area.X, (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(headStart + area.X, (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(headStart + area.X, area.Y));
				points.Add(new PointF(area.Width + area.X, area.Height / 2f + area.Y));
				points.Add(new PointF(headStart + area.X, area.Height + area.Y));
				points.Add(new PointF(headStart + area.X, area.Height - (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(area.X, area.Height - (area.Height - shaftHeight) / 2f + area.Y));
				break;
			case 2:
				points.Add(new PointF(area.X, (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(headStart + area.X, (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(headStart + area.X, area.Y));
				points.Add(new PointF(area.Width + area.X, area.Height / 2f + area.Y));
				points.Add(new PointF(headStart + area.X, area.Height + area.Y));
				points.Add(new PointF(headStart + area.X, area.Height - (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(area.X, area.Height - (area.Height - shaftHeight) / 2f + area.Y));
				break;
			case 3:
				points.Add(new PointF(area.X, area.Height / 2f + area.Y));
				points.Add(new PointF(area.Width - headStart + area.X, area.Y));
				// For left arrows the head base sits at Width - headStart from the left. In the
				// 200x100 example this is 50, matching the right arrow's 50-unit head.
				points.Add(new PointF(area.Width - headStart + area.X, (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(area.Width + area.X, (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(area.Width + area.X, (area.Height - shaftHeight) / 2f + shaftHeight + area.Y));
				points.Add(new PointF(area.Width - headStart + area.X, area.Height - (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(area.Width - headStart + area.X, area.Height + area.Y));
				break;
			case 4:
				points.Add(new PointF(area.X, area.Height / 2f + area.Y));
				points.Add(new PointF(area.Width - headStart + area.X, area.Y));
				points.Add(new PointF(area.Width - headStart + area.X, (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(area.Width + area.X, (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(area.Width + area.X, (area.Height - shaftHeight) / 2f + shaftHeight + area.Y));
				points.Add(new PointF(area.Width - headStart + area.X, area.Height - (area.Height - shaftHeight) / 2f + area.Y));
				points.Add(new PointF(area.Width - headStart + area.X, area.Height + area.Y));
				break;
			}
		}
		// The points are passed to CanvasPainter, which turns them into an array and returns the
		// rectangle for the rotated polygon around the area's centre.
		PointF[] outline = CanvasPainter.ToPointArray(points);
		PointF center = new PointF(area.X + area.Width / 2f, area.Y + area.Height / 2f);
		return CanvasPainter.RotatePointsAround(outline, center, (float)rotation);
	}

	/// <summary>
	/// Sets head width and length from the size and length settings. Every branch assigns both
	/// outputs. Types whose enum value lies between Triangle and Oval inclusive count as standard.
	/// </summary>
	private static void ComputeArrowSizes(ArrowHeadType type, ArrowSize size, ArrowLength length, ArrowSpec outline, ref float headWidth, ref float headLength)
	{
		bool isStandardHead = type >= ArrowHeadType.Triangle && type <= ArrowHeadType.Oval;
		// When bckf() is 1 or less, fixed values per head type are used. Larger bckf() values use
		// a simple scale with only standard and non-standard heads.
		if (outline.bckf() <= 1f)
		{
			if (size == ArrowSize.Narrow)
			{
				headWidth = (isStandardHead ? 4.5f : 6.5f);
			}
			else if (size == ArrowSize.Medium)
			{
				switch (type)
				{
				case ArrowHeadType.Triangle:
				case ArrowHeadType.Stealth:
					headWidth = 7f;
					break;
				case ArrowHeadType.Diamond:
				case ArrowHeadType.Oval:
					headWidth = 13f;
					break;
				default:
					headWidth = 9f;
					break;
				}
			}
			else
			{
				switch (type)
				{
				case ArrowHeadType.Triangle:
				case ArrowHeadType.Diamond:
					headWidth = 12.5f;
					break;
				case ArrowHeadType.Stealth:
				case ArrowHeadType.Oval:
					headWidth = 23f;
					break;
				default:
					headWidth = 12.5f;
					break;
				}
			}
			if (length == ArrowLength.Short)
			{
				switch (type)
				{
				case ArrowHeadType.Triangle:
				case ArrowHeadType.Stealth:
					headLength = 4.5f;
					break;
				case ArrowHeadType.Diamond:
				case ArrowHeadType.Oval:
					headLength = 6.5f;
					break;
				default:
					headLength = 6f;
					break;
				}
			}
			else if (length == ArrowLength.Medium)
			{
				switch (type)
				{
				case ArrowHeadType.Triangle:
				case ArrowHeadType.Stealth:
					headLength = 7f;
					break;
				case ArrowHeadType.Diamond:
				case ArrowHeadType.Oval:
					headLength = 10f;
					break;
				default:
					headLength = 8.5f;
					break;
				}
			}
			else
			{
				switch (type)
				{
				case ArrowHeadType.Triangle:
				case ArrowHeadType.Stealth:
					headLength = 12.5f;
					break;
				case ArrowHeadType.Diamond:
				case ArrowHeadType.Oval:
					headLength = 18f;
					break;
				default:
					headLength = 12.5f;
					break;
				}
			}
		}
		else
		{
			// Example: Medium size with Long length on a standard head gives width 8 and length
			// 16.
			if (size == ArrowSize.Narrow)
			{
				headWidth = (isStandardHead ? 4f : 10f);
			}
			else if (size == ArrowSize.Medium)
			{
				headWidth = (isStandardHead ? 8f : 14f);
			}
			else
			{
				headWidth = (isStandardHead ? 16f : 20f);
			}
			if (length == ArrowLength.Short)
			{
				headLength = (isStandardHead ? 4f : 10f);
			}
			else if (length == ArrowLength.Medium)
			{
				headLength = (isStandardHead ? 8f : 14f);
			}
			else
			{
				headLength = (isStandardHead ? 16f : 20f);
			}
		}
	}

	/// <summary>
	/// Returns four inset values for the arrowheads: index 0 and 1 are offsets, index 2 and 3 are
	/// growth amounts. Which head feeds each value depends on the rotation and flips. Angles other
	/// than 0, 90, 180 and 270 leave all four at 0.
	/// </summary>
	internal static float[] GetMarginInsets(Shape2 shape, bool ignoreRotation)
	{
		float[] array = new float[4];
		float startLength = 0f;
		float startWidth = 0f;
		float endLength = 0f;
		float endWidth = 0f;
		if (shape.GetOutline().bckg() != ArrowHeadType.None)
		{
			// The start head uses bckg() with bckh() and bcki(), and the end head uses bckj() with
			// bckk() and bckl(). Heads of type None keep 0 for width and length.
			BrushTransforms.ComputeArrowSizes(shape.GetOutline().bckg(), shape.GetOutline().bckh(), shape.GetOutline().bcki(), shape.GetOutline(), ref startWidth, ref startLength);
		}
		if (shape.GetOutline().bckj() != ArrowHeadType.None)
		{
			BrushTransforms.ComputeArrowSizes(shape.GetOutline().bckj(), shape.GetOutline().bckk(), shape.GetOutline().bckl(), shape.GetOutline(), ref endWidth, ref endLength);
		}
		// Only Diamond and Oval heads add their length to the length insets.
		bool startIsWide = shape.GetOutline().bckg() == ArrowHeadType.Diamond || shape.GetOutline().bckg() == ArrowHeadType.Oval;
		bool endIsWide = shape.GetOutline().bckj() == ArrowHeadType.Diamond || shape.GetOutline().bckj() == ArrowHeadType.Oval;
		// With ignoreRotation the angle is treated as 0, but the flips still apply.
		int angle = (ignoreRotation ? 0 : shape.GetAngle());
		bool flippedH = shape.GetIsFlippedH();
		bool flippedV = shape.GetIsFlippedV();
		// Rewrites flip and angle pairs into equal ones. A vertical flip at 0 becomes 180 with a
		// horizontal flip, and both flips together become a plain 180-degree turn. Pairs not
		// listed, such as 270 with one flip, are kept as they are.
		if (angle == 0 && shape.GetIsFlippedV() && !shape.GetIsFlippedH())
		{
			angle = 180;
			flippedH = true;
			flippedV = false;
		}
		else if (angle == 0 && shape.GetIsFlippedV() && shape.GetIsFlippedH())
		{
			angle = 180;
			flippedV = false;
			flippedH = false;
		}
		else if (angle == 90 && shape.GetIsFlippedV() && !shape.GetIsFlippedH())
		{
			angle = 270;
			flippedV = false;
			flippedH = true;
		}
		else if (angle == 90 && !shape.GetIsFlippedV() && shape.GetIsFlippedH())
		{
			angle = 270;
			flippedV = true;
			flippedH = false;
		}
		else if (angle == 180 && shape.GetIsFlippedV() && !shape.GetIsFlippedH())
		{
			angle = 0;
			flippedV = false;
			flippedH = true;
		}
		else if (angle == 180 && shape.GetIsFlippedV() && shape.GetIsFlippedH())
		{
			angle = 0;
			flippedV = false;
			flippedH = false;
		}
		else if (angle == 270 && shape.GetIsFlippedV() && shape.GetIsFlippedH())
		{
			angle = 90;
			flippedV = false;
			flippedH = false;
		}
		switch (angle)
		{
		// Example: angle 0, no flips, an Oval start and a Triangle end, both Medium/Medium, and
		// bckf() = 2. Both heads are 8x8, giving {-4, 0, 4, 8/2+8/2+2 = 10}.
		case 0:
			array[0] = (startIsWide ? (-startLength / 2f) : 0f);
			array[1] = (flippedH ? (-endWidth / 2f) : 0f);
			array[2] = (startIsWide ? (startLength / 2f) : 0f) + (endIsWide ? (endLength / 2f) : 0f);
			array[3] = startWidth / 2f + endWidth / 2f + shape.GetOutline().bckf();
			break;
		case 90:
			if (flippedH && flippedV)
			{
				array[0] = -startWidth / 2f;
			}
			else
			{
				array[0] = -endWidth / 2f;
			}
			if (flippedH && flippedV)
			{
				array[1] = (endIsWide ? (endLength / 2f) : 0f);
			}
			else
			{
				array[1] = (startIsWide ? (startLength / 2f) : 0f);
			}
			array[2] = startWidth / 2f + endWidth / 2f + shape.GetOutline().bckf();
			array[3] = (startIsWide ? (startLength / 2f) : 0f) + (endIsWide ? (endLength / 2f) : 0f);
			break;
		case 180:
			array[0] = (endIsWide ? (-endLength / 2f) : 0f);
			array[1] = (flippedH ? (-startWidth / 2f) : 0f);
			array[2] = (startIsWide ? (startLength / 2f) : 0f) + (endIsWide ? (endLength / 2f) : 0f);
			array[3] = startWidth / 2f + endWidth / 2f + shape.GetOutline().bckf();
			break;
		case 270:
			array[0] = (flippedV ? (-startWidth / 2f) : (-endWidth / 2f));
			if (flippedH)
			{
				array[1] = (endIsWide ? (endLength / 2f) : 0f);
			}
			else
			{
				array[1] = (startIsWide ? (startLength / 2f) : 0f);
			}
			array[2] = startWidth / 2f + endWidth / 2f + shape.GetOutline().bckf();
			array[3] = (startIsWide ? (startLength / 2f) : 0f) + (endIsWide ? (endLength / 2f) : 0f);
			break;
		}
		return array;
	}
}
