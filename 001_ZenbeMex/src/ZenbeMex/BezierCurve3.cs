/*
 * Models a cubic Bézier curve from start to end with two control points, optionally shifted
 * sideways by offset. PointAt evaluates the cubic and, for a nonzero offset, moves the point along
 * a perpendicular to an estimated direction. ArcLength sums straight chords between PointAt
 * samples, so an offset curve is measured along its shifted path.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
namespace ZenbeMex;

[Serializable]
internal struct BezierCurve3
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public Vector2 start;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public Vector2 end;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public Vector2 control1;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public Vector2 control2;

	/// <summary>
	/// This is the sideways distance applied in PointAt. Zero, the value the four-point constructor
	/// sets, returns points on the curve itself.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public float offset;

	public BezierCurve3(Vector2 start, Vector2 end, Vector2 control1, Vector2 control2)
	{
		this.start = start;
		this.end = end;
		this.control1 = control1;
		this.control2 = control2;
		offset = 0f;
	}

	public BezierCurve3(float offset, Vector2 start, Vector2 end, Vector2 control1, Vector2 control2)
	{
		this.offset = offset;
		this.start = start;
		this.end = end;
		this.control1 = control1;
		this.control2 = control2;
	}

	public Vector2 PointAt(float t)
	{
		Vector2 result = default(Vector2);
		float num = 1f - t;
		// Bernstein form with weights (1−t)³, 3t(1−t)², 3t²(1−t) and t³, so t = 0 gives start and
		// t = 1 gives end.
		result.X = start.X * num * num * num + control1.X * 3f * t * num * num + control2.X * 3f * t * t * num + end.X * t * t * t;
		result.Y = start.Y * num * num * num + control1.Y * 3f * t * num * num + control2.Y * 3f * t * t * num + end.Y * t * t * t;
		if (offset == 0f)
		{
			return result;
		}
		Vector2 tangent = default(Vector2);
		// At t = 0 the cubic and quadratic points both equal start, so their difference is zero
		// and cannot give a direction. The first control leg is used instead.
		if (t == 0f)
		{
			tangent = control1 - start;
		}
		else
		{
			// Otherwise the direction runs from the quadratic curve over start, control1 and
			// control2 to the cubic point at the same t.
			Vector2 difference = result - QuadraticPointAt(t);
			tangent = difference;
		}
		// The unit direction is turned a quarter turn clockwise and scaled, so a negative offset
		// shifts the point to the opposite side.
		return result + Vector2.Normalize(tangent).RotatedClockwise90() * offset;
	}

	private Vector2 QuadraticPointAt(float t)
	{
		Vector2 result = default(Vector2);
		float num = 1f - t;
		result.X = num * num * start.X + 2f * t * num * control1.X + t * t * control2.X;
		result.Y = num * num * start.Y + 2f * t * num * control1.Y + t * t * control2.Y;
		return result;
	}

	/// <summary>
	/// Sums chord lengths; the loop runs until t reaches 1+step, and a sample past 1 is clamped to 1.
	/// </summary>
	public float ArcLength(float step)
	{
		float length = 0f;
		Vector2 previous = PointAt(0f);
		// step must be greater than zero, or t never reaches the bound. For step 0.3 the samples
		// are 0.3, 0.6, 0.9 and 1.2, the last clamped to 1.
		for (float t = step; t < 1f + step; t += step)
		{
			Vector2 point = PointAt(System.Math.Min(t, 1f));
			length += (point - previous).Length();
			previous = point;
		}
		return length;
	}
}
