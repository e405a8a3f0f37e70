/*
 * Models a cubic Bézier curve by start point, two control points and end point, and serialises
 * only those four to JSON. GetPoint and GetDerivative carry the Bernstein formulas that SplitAt
 * and GetSegment build on, while SplitInHalf and the length estimate use de Casteljau halving at t
 * = 0.5. Bounds take the endpoints plus any derivative root inside 0..1. Length comes from halving
 * until the control polygon and the chord agree within a limit scaled by the curve's size.
 */
using System;
using System.Drawing;
using Newtonsoft.Json;
using System.Linq;

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class BezierCurve : CurveMath {
	[JsonProperty]
	public PointF pointStartFirst;
	[JsonProperty]
	public PointF pointStartSecond;
	[JsonProperty]
	public PointF pointEndFirst;
	[JsonProperty]
	public PointF pointEndSecond;
	/// <summary>
	/// Shared by all instances and bumped on every ApproximateLength call, recursive ones included.
	/// </summary>
	private static int approximationCount = 0;
	public BezierCurve(PointF startFirst, PointF startSecond, PointF endFirst, PointF endSecond) {
		pointStartFirst = startFirst;
		pointStartSecond = startSecond;
		pointEndFirst = endFirst;
		pointEndSecond = endSecond;
	}
	public BezierCurve(float startFirstX, float startFirstY, float startSecondX, float startSecondY, float endFirstX, float endFirstY, float endSecondX, float endSecondY) {
		pointStartFirst = new PointF(startFirstX, startFirstY);
		pointStartSecond = new PointF(startSecondX, startSecondY);
		pointEndFirst = new PointF(endFirstX, endFirstY);
		pointEndSecond = new PointF(endSecondX, endSecondY);
	}
	/// <summary>
	/// PointF is a value type, so the copy shares no state with this curve and later edits to
	/// either don't reach the other.
	/// </summary>
	public object Clone() {
		PointF start = new PointF(pointStartFirst.X, pointStartFirst.Y);
		BezierCurve copy = new BezierCurve(start, new PointF(pointStartSecond.X, pointStartSecond.Y), new PointF(pointEndFirst.X, pointEndFirst.Y), new PointF(pointEndSecond.X, pointEndSecond.Y));
		return copy;
	}
	/// <summary>
	/// Point order is swapped end for end, keeping the shape but running it backwards: the result's
	/// GetPoint(t) equals this curve's GetPoint(1 - t).
	/// </summary>
	public IFloatScaler Reverse() {
		PointF start = new PointF(pointEndSecond.X, pointEndSecond.Y);
		BezierCurve reversed = new BezierCurve(start, new PointF(pointEndFirst.X, pointEndFirst.Y), new PointF(pointStartSecond.X, pointStartSecond.Y), new PointF(pointStartFirst.X, pointStartFirst.Y));
		return reversed;
	}
	/// <summary>
	/// Each min/max getter runs a full GetExtent and keeps one end of it; GetBounds does both axes
	/// in one call when all four values are needed.
	/// </summary>
	public float GetMinX() {
		float[] range = new float[2];
		GetExtent(pointStartFirst.X, pointStartSecond.X, pointEndFirst.X, pointEndSecond.X, range);
		float result = range[0];
		return result;
	}
	public float GetMaxX() {
		float[] range = new float[2];
		GetExtent(pointStartFirst.X, pointStartSecond.X, pointEndFirst.X, pointEndSecond.X, range);
		float result = range[1];
		return result;
	}
	public float GetMinY() {
		float[] range = new float[2];
		GetExtent(pointStartFirst.Y, pointStartSecond.Y, pointEndFirst.Y, pointEndSecond.Y, range);
		float result = range[0];
		return result;
	}
	public float GetMaxY() {
		float[] range = new float[2];
		GetExtent(pointStartFirst.Y, pointStartSecond.Y, pointEndFirst.Y, pointEndSecond.Y, range);
		float result = range[1];
		return result;
	}
	public RectangleF GetBounds() {
		float[] xRange = new float[2];
		float[] yRange = new float[2];
		GetExtent(pointStartFirst.X, pointStartSecond.X, pointEndFirst.X, pointEndSecond.X, xRange);
		GetExtent(pointStartFirst.Y, pointStartSecond.Y, pointEndFirst.Y, pointEndSecond.Y, yRange);
		// GetExtent keeps range[0] no greater than range[1], so width and height are never
		// negative; an x extent of 1..4 gives X = 1 and Width = 3.
		RectangleF bounds = new RectangleF(xRange[0], yRange[0], xRange[1] - xRange[0], yRange[1] - yRange[0]);
		return bounds;
	}
	/// <summary>
	/// Three times the quadratic Bézier of the control-point differences. For x points 0, 1, 2, 3
	/// at t = 0.5: 3 * (0.25 + 0.5 + 0.25) = 3, the constant speed of that straight line.
	/// </summary>
	public PointF GetDerivative(float t) {
		float dx = 3 * ((pointStartSecond.X - pointStartFirst.X) * (1 - t) * (1 - t) + 2 * (pointEndFirst.X - pointStartSecond.X) * (1 - t) * t + (pointEndSecond.X - pointEndFirst.X) * t * t);
		float dy = 3 * ((pointStartSecond.Y - pointStartFirst.Y) * (1 - t) * (1 - t) + 2 * (pointEndFirst.Y - pointStartSecond.Y) * (1 - t) * t + (pointEndSecond.Y - pointEndFirst.Y) * t * t);
		PointF derivative = new PointF(dx, dy);
		return derivative;
	}
	/// <summary>
	/// t is not clamped, so values outside 0..1 extrapolate. For x points 0, 1, 2, 3 at t = 0.5 the
	/// weights 0.125, 0.375, 0.375, 0.125 give 1.5.
	/// </summary>
	public PointF GetPoint(float t) {
		float x = (1 - t) * (1 - t) * (1 - t) * pointStartFirst.X + 3 * (t * (1 - t) * (1 - t) * pointStartSecond.X + t * t * (1 - t) * pointEndFirst.X) + t * t * t * pointEndSecond.X;
		float y = (1 - t) * (1 - t) * (1 - t) * pointStartFirst.Y + 3 * (t * (1 - t) * (1 - t) * pointStartSecond.Y + t * t * (1 - t) * pointEndFirst.Y) + t * t * t * pointEndSecond.Y;
		PointF point = new PointF(x, y);
		return point;
	}
	/// <summary>
	/// The as casts turn an argument that is not a BezierCurve into null, so that half is simply
	/// not written.
	/// </summary>
	public void SplitInHalf(IFloatScaler first, IFloatScaler second) {
		BezierCurve left = first as BezierCurve;
		BezierCurve right = second as BezierCurve;
		SplitInHalf(left, right);
	}
	public void SplitAt(float t, IFloatScaler first, IFloatScaler second) {
		BezierCurve left = first as BezierCurve;
		BezierCurve right = second as BezierCurve;
		SplitAt(t, left, right);
	}
	/// <summary>
	/// De Casteljau halving into curves the caller supplies; either may be null. mid is
	/// GetPoint(0.5) and tangent is GetDerivative(0.5) / 6, the offset of both halves' inner
	/// controls. For x points 0, 0, 6, 6: mid 3, tangent 1.5, left 0, 0, 1.5, 3 and right 3, 4.5,
	/// 6, 6. left must not be this curve, because its writes change fields the right block still
	/// reads.
	/// </summary>
	public void SplitInHalf(BezierCurve left, BezierCurve right) {
		if (left == null && right == null) return;
		float midX = ((pointStartFirst.X + 3 * (pointStartSecond.X + pointEndFirst.X) + pointEndSecond.X) * 0.125f);
		float midY = ((pointStartFirst.Y + 3 * (pointStartSecond.Y + pointEndFirst.Y) + pointEndSecond.Y) * 0.125f);
		float tangentX = ((pointStartSecond.X - pointStartFirst.X + 2 * (pointEndFirst.X - pointStartSecond.X) + (pointEndSecond.X - pointEndFirst.X)) * 0.125f);
		float tangentY = ((pointStartSecond.Y - pointStartFirst.Y + 2 * (pointEndFirst.Y - pointStartSecond.Y) + (pointEndSecond.Y - pointEndFirst.Y)) * 0.125f);
		if (left != null) {
			left.pointStartFirst.X = this.pointStartFirst.X; left.pointStartFirst.Y = this.pointStartFirst.Y;
			left.pointStartSecond.X = (this.pointStartSecond.X + this.pointStartFirst.X) * 0.5f; left.pointStartSecond.Y = (this.pointStartSecond.Y + this.pointStartFirst.Y) * 0.5f;
			left.pointEndFirst.X = midX - tangentX; left.pointEndFirst.Y = midY - tangentY;
			left.pointEndSecond.X = midX; left.pointEndSecond.Y = midY;
		}
		if (right != null) {
			right.pointStartFirst.X = midX; right.pointStartFirst.Y = midY;
			right.pointStartSecond.X = midX + tangentX; right.pointStartSecond.Y = midY + tangentY;
			right.pointEndFirst.X = (this.pointEndSecond.X + this.pointEndFirst.X) * 0.5f; right.pointEndFirst.Y = (this.pointEndSecond.Y + this.pointEndFirst.Y) * 0.5f;
			right.pointEndSecond.X = this.pointEndSecond.X; right.pointEndSecond.Y = this.pointEndSecond.Y;
		}
	}
	/// <summary>
	/// The split point is GetPoint(t). The inner controls sit GetDerivative(t) / 3 to either side
	/// of it, scaled by t on the left and by 1 - t on the right. The outer controls are pulled
	/// toward their own endpoints by the same factors. At t = 0.5 this matches SplitInHalf, and as
	/// there, left must not be this curve.
	/// </summary>
	public void SplitAt(float t, BezierCurve left, BezierCurve right) {
		if (left == null && right == null) return;
		PointF point = GetPoint(t);
		PointF derivative = GetDerivative(t);
		if (left != null) {
			left.pointStartFirst.X = this.pointStartFirst.X; left.pointStartFirst.Y = this.pointStartFirst.Y;
			left.pointStartSecond.X = this.pointStartFirst.X + (this.pointStartSecond.X - this.pointStartFirst.X) * t; left.pointStartSecond.Y = this.pointStartFirst.Y + (this.pointStartSecond.Y - this.pointStartFirst.Y) * t;
			left.pointEndFirst.X = point.X - derivative.X * t / 3; left.pointEndFirst.Y = point.Y - derivative.Y * t / 3;
			left.pointEndSecond.X = point.X; left.pointEndSecond.Y = point.Y;
		}
		if (right != null) {
			right.pointStartFirst.X = point.X; right.pointStartFirst.Y = point.Y;
			right.pointStartSecond.X = point.X + derivative.X * (1 - t) / 3; right.pointStartSecond.Y = point.Y + derivative.Y * (1 - t) / 3;
			right.pointEndFirst.X = this.pointEndSecond.X + (this.pointEndFirst.X - this.pointEndSecond.X) * (1 - t); right.pointEndFirst.Y = this.pointEndSecond.Y + (this.pointEndFirst.Y - this.pointEndSecond.Y) * (1 - t);
			right.pointEndSecond.X = this.pointEndSecond.X; right.pointEndSecond.Y = this.pointEndSecond.Y;
		}
	}
	/// <summary>
	/// Endpoints come from GetPoint, and each control lies a third of that end's derivative, times
	/// the span, away from it. from greater than to gives a negative span and a piece that runs
	/// backwards; from equal to to puts all four points on one spot.
	/// </summary>
	public IFloatScaler GetSegment(float from, float to) {
		float span = (to) - (from);
		PointF start = GetPoint(from);
		PointF end;
		PointF startTangent = GetDerivative(from);
		PointF startControl = new PointF(start.X + span * startTangent.X / 3, start.Y + span * startTangent.Y / 3);
		end = GetPoint(to);
		PointF endTangent = GetDerivative(to);
		PointF endControl = new PointF(end.X - span * endTangent.X / 3, end.Y - span * endTangent.Y / 3);
		return new BezierCurve(start, startControl, endControl, end);
	}
	/// <summary>
	/// The tolerance is relative; GetLengthWithTolerance scales it by the control polygon length.
	/// </summary>
	public float GetLength() {
		float length = GetLengthWithTolerance(1E-06f);
		return length;
	}
	public float GetLengthWithTolerance(float tolerance) {
		float startDx = pointStartSecond.X - pointStartFirst.X;
		float startDy = pointStartSecond.Y - pointStartFirst.Y;
		float startLeg = (float)System.Math.Sqrt(startDx * startDx + startDy * startDy);
		float endDx = pointEndSecond.X - pointEndFirst.X;
		float endDy = pointEndSecond.Y - pointEndFirst.Y;
		float endLeg = (float)System.Math.Sqrt(endDx * endDx + endDy * endDy);
		float middleDx = pointEndFirst.X - pointStartSecond.X;
		float middleDy = pointEndFirst.Y - pointStartSecond.Y;
		float middleLeg = (float)System.Math.Sqrt(middleDx * middleDx + middleDy * middleDy);
		// The limit is tolerance times the control polygon length. Points (0,0), (3,0), (3,4),
		// (0,4) give legs 3, 4 and 3, so the default tolerance yields 1E-05.
		float limit = tolerance * (startLeg + endLeg + middleLeg);
		float length = ApproximateLength(startLeg, endLeg, limit);
		return length;
	}
	/// <summary>
	/// Arc length lies between the chord and the control polygon. Once the polygon, or its excess
	/// over the chord, is below limit, their average is returned. Otherwise both halves are
	/// measured with the same absolute limit. The caller passes startLeg and endLeg so they are not
	/// computed again.
	/// </summary>
	internal float ApproximateLength(float startLeg, float endLeg, float limit) {
		approximationCount++;
		float polygon, midX, midY, tangentX, tangentY;
		float middleDx = pointEndFirst.X - pointStartSecond.X;
		float middleDy = pointEndFirst.Y - pointStartSecond.Y;
		float chordDx, chordDy, chord;
		float middleLeg = (float)System.Math.Sqrt(middleDx * middleDx + middleDy * middleDy);
		chordDx = pointEndSecond.X - pointStartFirst.X;
		chordDy = pointEndSecond.Y - pointStartFirst.Y;
		chord = (float)System.Math.Sqrt(chordDx * chordDx + chordDy * chordDy);
		polygon = startLeg + endLeg + middleLeg;
		if (polygon < limit) {
			return (polygon + chord) / 2;
		}
		if (polygon - chord < limit) {
			return (polygon + chord) / 2;
		}
		// One scratch curve serves both halves: it is filled as the left half and measured, then
		// overwritten as the right half once the left length is already held in a local.
		BezierCurve half = new BezierCurve();
		midX = (pointStartFirst.X + 3 * (pointStartSecond.X + pointEndFirst.X) + pointEndSecond.X) * 0.125f;
		midY = (pointStartFirst.Y + 3 * (pointStartSecond.Y + pointEndFirst.Y) + pointEndSecond.Y) * 0.125f;
		// With the points as P0..P3, middle plus chord is (P2 - P1) + (P3 - P0), the same sum
		// SplitInHalf forms as its tangent, here built from differences already in hand.
		tangentX = (middleDx + chordDx) * 0.125f;
		tangentY = (middleDy + chordDy) * 0.125f;
		half.pointStartFirst.X = pointStartFirst.X; half.pointStartFirst.Y = pointStartFirst.Y;
		half.pointStartSecond.X = (pointStartSecond.X + pointStartFirst.X) * 0.5f; half.pointStartSecond.Y = (pointStartSecond.Y + pointStartFirst.Y) * 0.5f;
		half.pointEndFirst.X = midX - tangentX; half.pointEndFirst.Y = midY - tangentY;
		half.pointEndSecond.X = midX; half.pointEndSecond.Y = midY;
		float length = half.ApproximateLength(GeometryHelper.Distance(half.pointStartFirst, half.pointStartSecond), GeometryHelper.Distance(half.pointEndFirst, half.pointEndSecond), limit);
		half.pointStartFirst.X = midX; half.pointStartFirst.Y = midY;
		half.pointStartSecond.X = midX + tangentX; half.pointStartSecond.Y = midY + tangentY;
		half.pointEndFirst.X = (pointEndSecond.X + pointEndFirst.X) * 0.5f; half.pointEndFirst.Y = (pointEndSecond.Y + pointEndFirst.Y) * 0.5f;
		half.pointEndSecond.X = pointEndSecond.X; half.pointEndSecond.Y = pointEndSecond.Y;
		return length + half.ApproximateLength(GeometryHelper.Distance(half.pointStartFirst, half.pointStartSecond), GeometryHelper.Distance(half.pointEndFirst, half.pointEndSecond), limit);
	}
	/// <summary>
	/// Puts one axis's minimum in range[0] and its maximum in range[1], so range needs two slots.
	/// It starts from the endpoints and widens with the curve's value at each derivative root
	/// strictly inside 0..1.
	/// </summary>
	private static void GetExtent(float start, float firstControl, float secondControl, float end, float[] range) {
		if (end > start) {
			range[0] = start;
			range[1] = end;
		} else {
			range[0] = end;
			range[1] = start;
		}
		// The derivative divided by 3 is a t² + b t + c; its roots inside 0..1 may be extremes.
		float a = end - start + 3 * (firstControl - secondControl);
		float b = 2 * (start - 2 * firstControl + secondControl);
		float c = firstControl - start;
		float[] roots = new float[2];
		int count = 0;
		// With a == 0 the derivative is linear with at most one root, or constant if b is zero
		// too, so the endpoints stand. Values 0, 1, 1, 0 give a = 0, b = -2 and c = 1, so t = 0.5
		// and 0.75 becomes the maximum.
		if (a == 0) {
			if (b != 0) roots[count++] = -c / b;
		} else {
			float disc = b * b - 4 * a * c;
			// A negative discriminant means no turning point on this axis; a zero one records the
			// same root twice, which only repeats a check.
			if (disc >= 0) {
				float root = (float)System.Math.Sqrt(disc);
				roots[count++] = (-b + root) / (2 * a);
				roots[count++] = (-b - root) / (2 * a);
			}
		}
		for (int i = 0; i < count; i++) {
			float t = roots[i];
			// Roots at or beyond 0 and 1 are skipped; the endpoints already cover them.
			if (t <= 0 || t >= 1) continue;
			float u = 1 - t;
			float value = u * u * u * start + 3 * (t * u * u * firstControl + t * t * u * secondControl) + t * t * t * end;
			if (value < range[0]) range[0] = value;
			if (value > range[1]) range[1] = value;
		}
	}
}
