/*
 * An immutable 2D float vector with a dot product, a length, a polar angle, the angle between two
 * vectors, negation, and rotation to a new length.
 */
using System;

internal sealed class Vector2F
{
	public readonly float X;

	public readonly float Y;

	public Vector2F(float x, float y)
	{
		this.X = x;
		this.Y = y;
	}

	/// <summary>
	/// The * operator gives the dot product, a scalar, not a vector.
	/// </summary>
	public static float operator *(Vector2F left, Vector2F right)
	{
		return left.X * right.X + left.Y * right.Y;
	}

	public float Length()
	{
		return (float)Math.Sqrt((double)(this.X * this.X + this.Y * this.Y));
	}

	public float Angle()
	{
		// Atan2 returns radians in the range -π to π.
		return (float)Math.Atan2((double)this.Y, (double)this.X);
	}

	public float AngleTo(Vector2F other)
	{
		float cosine = this * other / (this.Length() * other.Length());
		// A zero-length vector makes the denominator zero, giving NaN or infinity, so NaN is
		// returned.
		bool flag = float.IsNaN(cosine) || float.IsInfinity(cosine);
		float result;
		if (flag)
		{
			result = float.NaN;
		}
		else
		{
			// Rounding can push the cosine slightly past 1 or -1, so it is clamped before Acos.
			result = (float)Math.Acos((double)Math.Max(-1f, Math.Min(1f, cosine)));
		}
		return result;
	}

	public Vector2F Negate()
	{
		return new Vector2F(-this.X, -this.Y);
	}

	/// <summary>
	/// Only this vector's direction is kept. For example, (1,0) with angleDelta π/2 and length 2
	/// gives about (0,2).
	/// </summary>
	public Vector2F Rotated(float angleDelta, float length)
	{
		float angle = this.Angle() + angleDelta;
		return new Vector2F(length * (float)Math.Cos((double)angle), length * (float)Math.Sin((double)angle));
	}
}
