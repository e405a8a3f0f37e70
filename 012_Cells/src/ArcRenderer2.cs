/*
 * Turns an elliptical arc, given by its endpoints, radii, rotation and large-arc and sweep flags,
 * into cubic Bezier segments on a path. BuildArcPoints maps the chord into unit-circle space,
 * places the centre, splits the arc with ComputeArcStep and sizes the handles with
 * ComputeControlFactor. It then maps the points back with a Matrix, and AppendArc turns the flat
 * point list, or a degenerate code, into path entries. Two separate helpers fill a 13-point Bezier
 * ellipse and scale a rectangle from 96 DPI.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
internal sealed class ArcRenderer2
{
	private static void ComputeArcStep(PointF start, PointF end, bool largeArc, bool sweep, out float cosStep, out float sinStep, out int segmentCount)
	{
		// Both vectors lie on the unit circle around the centre, so these dot and cross products
		// are the cosine and sine of the whole arc.
		cosStep = start.X * end.X + start.Y * end.Y;
		sinStep = start.X * end.Y - start.Y * end.X;
		if (cosStep >= 0f)
		{
			if (largeArc)
			{
				segmentCount = 4;
			}
			else
			{
				segmentCount = 1;
				return;
			}
		}
		else
		{
			segmentCount = (largeArc ? 3 : 2);
		}
		// A small arc of at most 90 degrees has already returned with the raw values as its single
		// step. Here the angle is made positive with sweep and negative without it, then divided
		// evenly: with sweep, atan2 at -90 degrees becomes 270 degrees, a 67.5-degree step over 4
		// segments.
		float angle = (float)Math.Atan2((double)sinStep, (double)cosStep);
		if (sweep)
		{
			if (angle < 0f)
			{
				angle += 2f * 3.14159274f;
			}
		}
		else
		{
			if (angle > 0f)
			{
				angle -= 2f * 3.14159274f;
			}
		}
		angle /= (float)segmentCount;
		cosStep = (float)Math.Cos((double)angle);
		sinStep = (float)Math.Sin((double)angle);
	}
	/// <summary>
	/// With radius 1 the two roots are the cosine and sine of half the step, so the result is the
	/// handle length (4/3)tan(step/4); a 90-degree step (cosine 0) gives about 0.5523. A
	/// zero-length step or a negligible handle gives 0.
	/// </summary>
	private static float ComputeControlFactor(float cosine, float radius)
	{
		float result = 0f;
		float squared = radius * radius;
		float half = (squared + cosine) / 2f;
		if (half < 0f)
		{
			return result;
		}
		float remainder = squared - half;
		if (remainder <= 0f)
		{
			return result;
		}
		remainder = (float)Math.Sqrt((double)remainder);
		half = (float)Math.Sqrt((double)half);
		result = 4f * (radius - half) / 3f;
		if (result <= remainder * 1E-06f)
		{
			result = 0f;
		}
		else
		{
			result = 4f * (radius - half) / remainder / 3f;
		}
		return result;
	}
	/// <summary>
	/// A count of -1 means coincident endpoints and adds a zero-length curve at start. A count of 0
	/// means a negligible or zero radius and adds a straight curve to end.
	/// </summary>
	internal static void AppendArc(PointF start, PointF end, SizeF radii, float rotation, bool largeArc, bool sweep, PathCollection path)
	{
		ArrayList arrayList = ArcRenderer2.BuildArcPoints(start.X, start.Y, radii.Width, radii.Height, rotation, largeArc, sweep, end.X, end.Y, out int count);
		if (count == -1)
		{
			path.aroh(new BezierCurve(new PointF[]
			{
				start,
				start
			}));
			return;
		}
		if (count == 0)
		{
			path.aroh(new BezierCurve(new PointF[]
			{
				start,
				end
			}));
			return;
		}
		// Points come in triples, and each segment starts at the previous triple's end point, or
		// at start for the first one.
		for (int i = 0; i < arrayList.Count; i += 3)
		{
			BezierSegment segment = new BezierSegment((i == 0) ? start : ((PointF)arrayList[i - 1]), (PointF)arrayList[i], (PointF)arrayList[i + 1], (PointF)arrayList[i + 2]);
			path.aroh(segment);
		}
	}
	/// <summary>
	/// Returns false when the radius is negligible next to the half-chord. A significant negative
	/// radius becomes zero, which the caller then draws as a straight line.
	/// </summary>
	private static bool ClampRadius(float distanceSquared, float tolerance, ref float radius)
	{
		bool significant = radius * radius > distanceSquared * tolerance;
		if (significant)
		{
			if (radius < 0f)
			{
				radius = 0f;
			}
		}
		return significant;
	}
	private static ArrayList BuildArcPoints(float startX, float startY, float radiusX, float radiusY, float rotation, bool largeArc, bool sweep, float endX, float endY, out int segmentCount)
	{
		bool scaled = false;
		segmentCount = -1;
		float halfX = (endX - startX) / 2f;
		float halfY = (endY - startY) / 2f;
		float distance = halfX * halfX + halfY * halfY;
		if (distance < 1E-12f)
		{
			return null;
		}
		if (!ArcRenderer2.ClampRadius(distance, 1E-12f, ref radiusX) || !ArcRenderer2.ClampRadius(distance, 1E-12f, ref radiusY))
		{
			segmentCount = 0;
			return null;
		}
		if (radiusX == 0f || radiusY == 0f)
		{
			segmentCount = 0;
			return null;
		}
		// Rotating the half-chord by the negated angle and dividing it by the radii moves it into
		// a frame where the ellipse is a unit circle.
		rotation = -rotation * 0.0174532924f;
		float cos = (float)Math.Cos((double)rotation);
		float sin = (float)Math.Sin((double)rotation);
		float rotatedX = halfX * cos - halfY * sin;
		halfY = halfX * sin + halfY * cos;
		halfX = rotatedX;
		halfX /= radiusX;
		halfY /= radiusY;
		distance = halfX * halfX + halfY * halfY;
		float offsetX;
		float offsetY;
		// Here the radii cannot reach both endpoints, so they grow by the half-chord length; the
		// chord becomes a diameter with its centre at the midpoint.
		if (distance > 1f)
		{
			float scale = (float)Math.Sqrt((double)distance);
			radiusX *= scale;
			radiusY *= scale;
			offsetX = (offsetY = 0f);
			scaled = true;
			halfX /= scale;
			halfY /= scale;
		}
		else
		{
			// Otherwise the centre moves off the midpoint along the perpendicular by sqrt((1-d)/d)
			// half-chords, on the side the two flags select. For example, d = 0.5 gives a factor
			// of 1.
			float scale = (float)Math.Sqrt((double)((1f - distance) / distance));
			if (largeArc != sweep)
			{
				offsetX = -scale * halfY;
				offsetY = scale * halfX;
			}
			else
			{
				offsetX = scale * halfY;
				offsetY = -scale * halfX;
			}
		}
		PointF current = new PointF(-halfX - offsetX, -halfY - offsetY);
		PointF last = new PointF(halfX - offsetX, halfY - offsetY);
		// Scales by the radii, rotates, and moves to the chord midpoint; the prepended translation
		// adds back the centre offset when the centre is not the midpoint.
		Matrix matrix = new Matrix(cos * radiusX, -sin * radiusX, sin * radiusY, cos * radiusY, (endX + startX) / 2f, (endY + startY) / 2f);
		if (!scaled)
		{
			matrix.Translate(offsetX, offsetY, MatrixOrder.Prepend);
		}
		float cosStep;
		float sinStep;
		ArcRenderer2.ComputeArcStep(current, last, largeArc, sweep, out cosStep, out sinStep, out segmentCount);
		float factor = ArcRenderer2.ComputeControlFactor(cosStep, 1f);
		// Without sweep the step turns the other way, so the tangent handles flip sign.
		if (!sweep)
		{
			factor = -factor;
		}
		float controlX = -factor * current.Y;
		float controlY = factor * current.X;
		ArrayList points = new ArrayList();
		// Each pass rotates the point by one step and emits two handles perpendicular to the
		// radius, plus the next point. The final segment is built after the loop.
		for (int i = 1; i < segmentCount; i++)
		{
			PointF next = new PointF(current.X * cosStep - current.Y * sinStep, current.X * sinStep + current.Y * cosStep);
			float nextControlX = -factor * next.Y;
			float nextControlY = factor * next.X;
			PointF[] segment = new PointF[]
			{
				new PointF(current.X + controlX, current.Y + controlY),
				new PointF(next.X - nextControlX, next.Y - nextControlY),
				new PointF(next.X, next.Y)
			};
			matrix.TransformPoints(segment);
			points.Add(segment[0]);
			points.Add(segment[1]);
			points.Add(segment[2]);
			current = next;
			controlX = nextControlX;
			controlY = nextControlY;
		}
		float endControlX = -factor * last.Y;
		float endControlY = factor * last.X;
		PointF[] tail = new PointF[]
		{
			new PointF(current.X + controlX, current.Y + controlY),
			new PointF(last.X - endControlX, last.Y - endControlY)
		};
		matrix.TransformPoints(tail);
		matrix.Dispose();
		points.Add(tail[0]);
		points.Add(tail[1]);
		// The exact end is used here instead of a transformed point, so rounding cannot leave a
		// gap.
		points.Add(new PointF(endX, endY));
		return points;
	}
	/// <summary>
	/// Needs at least 13 slots. Builds four Bezier quarters that start and end at the left middle,
	/// passing the top, right and bottom midpoints; 0.2761424 is half of the 0.5523 quarter-circle
	/// handle ratio, applied to the full size.
	/// </summary>
	internal static void FillEllipsePoints(RectangleF bounds, PointF[] points)
	{
		SizeF sizeF = new SizeF(bounds.Width * 0.2761424f, bounds.Height * 0.2761424f);
		PointF pointF = new PointF((bounds.Left + bounds.Right) / 2f, (bounds.Top + bounds.Bottom) / 2f);
		points[0].X = bounds.Left;
		points[1].X = bounds.Left;
		points[11].X = bounds.Left;
		points[12].X = bounds.Left;
		points[5].X = bounds.Right;
		points[6].X = bounds.Right;
		points[7].X = bounds.Right;
		points[2].X = pointF.X - sizeF.Width;
		points[10].X = pointF.X - sizeF.Width;
		points[4].X = pointF.X + sizeF.Width;
		points[8].X = pointF.X + sizeF.Width;
		points[3].X = pointF.X;
		points[9].X = pointF.X;
		points[2].Y = bounds.Top;
		points[3].Y = bounds.Top;
		points[4].Y = bounds.Top;
		points[8].Y = bounds.Bottom;
		points[9].Y = bounds.Bottom;
		points[10].Y = bounds.Bottom;
		points[7].Y = pointF.Y + sizeF.Height;
		points[11].Y = pointF.Y + sizeF.Height;
		points[1].Y = pointF.Y - sizeF.Height;
		points[5].Y = pointF.Y - sizeF.Height;
		points[0].Y = pointF.Y;
		points[12].Y = pointF.Y;
		points[6].Y = pointF.Y;
	}
	/// <summary>
	/// Converts from 96 DPI, so 192 DPI doubles every value.
	/// </summary>
	internal static RectangleF ScaleRectangle(float dpiX, float dpiY, RectangleF rectangle)
	{
		return new RectangleF(dpiX * rectangle.Left / 96f, dpiY * rectangle.Top / 96f, dpiX * rectangle.Width / 96f, dpiY * rectangle.Height / 96f);
	}
}
