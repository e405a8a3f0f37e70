/// <summary>
/// Four-component double vector held by value, with arithmetic that always returns new vectors.
/// Each operator has a matching instance method. Built from a Vector3, it gets W = 1, and matrix
/// multiplication treats it as a row vector, so component j is the dot product with column j of the
/// Matrix4.
/// </summary>
internal struct Vec4
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal double X;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal double Y;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal double Z;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal double W;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly Vec4 Zero = new Vec4(0.0, 0.0, 0.0, 0.0);

	public Vec4(double a, double b, double e, double g)
	{
		X = a;
		Y = b;
		Z = e;
		W = g;
	}

	/// <summary>
	/// W is set to 1, so translation entries in the bottom row of a matrix take effect in
	/// Transform.
	/// </summary>
	public Vec4(Vector3 a)
	{
		X = a.buas;
		Y = a.buat;
		Z = a.buau;
		W = 1.0;
	}

	/// <summary>
	/// W is included, so the Vector3 point (3, 0, 0) with W = 1 has length sqrt(10), about 3.16.
	/// </summary>
	public double Length()
	{
		return System.Math.Sqrt(X * X + Y * Y + Z * Z + W * W);
	}

	/// <summary>
	/// A zero-length vector returns Zero rather than dividing by zero.
	/// </summary>
	public Vec4 Normalized()
	{
		double num = Length();
		if (num != 0.0)
		{
			return new Vec4(X / num, Y / num, Z / num, W / num);
		}
		return Zero;
	}

	/// <summary>
	/// W is dropped without dividing X, Y and Z by it.
	/// </summary>
	public Vector3 ToVector3()
	{
		return new Vector3(X, Y, Z);
	}

	public static Vec4 operator -(Vec4 a)
	{
		return new Vec4(-a.X, -a.Y, -a.Z, -a.W);
	}

	public static Vec4 operator -(Vec4 a, Vec4 b)
	{
		return new Vec4(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W);
	}

	public static Vec4 operator *(double a, Vec4 b)
	{
		return new Vec4(b.X * a, b.Y * a, b.Z * a, b.W * a);
	}

	public static Vec4 operator *(Vec4 a, float b)
	{
		return new Vec4(a.X * b, a.Y * b, a.Z * b, a.W * b);
	}

	public static Vec4 operator *(Vec4 a, Matrix4 b)
	{
		return new Vec4(a.X * b.allt + a.Y * b.allx + a.Z * b.almb + a.W * b.M41, a.X * b.allu + a.Y * b.ally + a.Z * b.M32 + a.W * b.almg, a.X * b.allv + a.Y * b.allz + a.Z * b.almd + a.W * b.M43, a.X * b.allw + a.Y * b.alma + a.Z * b.alme + a.W * b.almi);
	}

	/// <summary>
	/// Division by 0 follows IEEE rules and gives infinities or NaN.
	/// </summary>
	public static Vec4 operator /(Vec4 a, double b)
	{
		return new Vec4(a.X / b, a.Y / b, a.Z / b, a.W / b);
	}

	public static Vec4 operator +(Vec4 a, Vec4 b)
	{
		return new Vec4(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W);
	}

	public static double Dot(Vec4 a, Vec4 b)
	{
		return a.X * b.X + a.Y * b.Y + a.Z * b.Z + a.W * b.W;
	}

	public double Dot(Vec4 a)
	{
		return X * a.X + Y * a.Y + Z * a.Z + W * a.W;
	}

	public Vec4 Negate()
	{
		return new Vec4(-X, -Y, -Z, -W);
	}

	public Vec4 Subtract(Vec4 a)
	{
		return new Vec4(X - a.X, Y - a.Y, Z - a.Z, W - a.W);
	}

	public Vec4 Scale(float a)
	{
		return new Vec4(X * a, Y * a, Z * a, W * a);
	}

	public Vec4 Transform(Matrix4 a)
	{
		return new Vec4(X * a.allt + Y * a.allx + Z * a.almb + W * a.M41, X * a.allu + Y * a.ally + Z * a.M32 + W * a.almg, X * a.allv + Y * a.allz + Z * a.almd + W * a.M43, X * a.allw + Y * a.alma + Z * a.alme + W * a.almi);
	}

	public Vec4 Divide(double a)
	{
		return new Vec4(X / a, Y / a, Z / a, W / a);
	}

	public Vec4 Add(Vec4 a)
	{
		return new Vec4(X + a.X, Y + a.Y, Z + a.Z, W + a.W);
	}
}
