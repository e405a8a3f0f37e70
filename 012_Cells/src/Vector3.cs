using System;

/// <summary>
/// Plain value type; copies are independent and default(Vector3) equals Zero.
/// </summary>
internal struct Vector3
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal double X;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal double Y;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal double Z;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly Vector3 Zero = new Vector3(0.0, 0.0, 0.0);

	public Vector3(double a, double b, double e)
	{
		this.X = a;
		this.Y = b;
		this.Z = e;
	}

	public double Length()
	{
		return System.Math.Sqrt(X * X + Y * Y + Z * Z);
	}

	public Vector3 Normalized()
	{
		double num = this.Length();
		// A zero-length vector has no direction, so Zero is returned instead of dividing by zero
		// and producing NaN components.
		if (num != 0.0)
		{
			return new Vector3(X / num, Y / num, Z / num);
		}
		return Zero;
	}

	/// <summary>
	/// Exact component comparison with no tolerance; NaN components make a vector unequal to
	/// itself.
	/// </summary>
	public static bool operator ==(Vector3 a, Vector3 b)
	{
		return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
	}

	public static bool operator !=(Vector3 a, Vector3 b)
	{
		return a.X != b.X || a.Y != b.Y || a.Z != b.Z;
	}

	public bool IsEqualTo(Vector3 a)
	{
		return X == a.X && Y == a.Y && Z == a.Z;
	}

	public Vec4 ToVector4()
	{
		// W is 1.0, so the result is a point rather than a direction.
		return new Vec4(X, Y, Z, 1.0);
	}

	public static Vector3 operator -(Vector3 a)
	{
		return new Vector3(-a.X, -a.Y, -a.Z);
	}

	public static Vector3 operator -(Vector3 a, Vector3 b)
	{
		return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
	}

	public static Vector3 operator *(double a, Vector3 b)
	{
		return new Vector3(b.X * a, b.Y * a, b.Z * a);
	}

	public static Vector3 operator *(Vector3 a, float b)
	{
		return new Vector3(a.X * (double)b, a.Y * (double)b, a.Z * (double)b);
	}

	/// <summary>
	/// Component-wise product, not a dot or cross product; (1,2,3)*(4,5,6) gives (4,10,18).
	/// </summary>
	public static Vector3 operator *(Vector3 a, Vector3 b)
	{
		return new Vector3(a.X * b.X, a.Y * b.Y, a.Z * b.Z);
	}

	public static Vector3 operator +(Vector3 a, Vector3 b)
	{
		return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
	}

	public static Vector3 Cross(Vector3 a, Vector3 b)
	{
		// Right-handed: Cross((1,0,0),(0,1,0)) gives (0,0,1).
		return new Vector3(a.Y * b.Z - b.Y * a.Z, a.Z * b.X - b.Z * a.X, a.X * b.Y - b.X * a.Y);
	}

	public static double Dot(Vector3 a, Vector3 b)
	{
		return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
	}

	/// <summary>
	/// Result is in radians, 0 to pi. A zero vector normalizes to Zero, giving Acos(0) = pi/2
	/// rather than an error; rounding can push the dot slightly past 1 or -1, where Acos returns
	/// NaN.
	/// </summary>
	public static double Angle(Vector3 a, Vector3 b)
	{
		return System.Math.Acos(Vector3.Dot(a.Normalized(), b.Normalized()));
	}
}
