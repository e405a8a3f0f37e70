/*
 * Holds a rotation as a quaternion: a three-part vector in the field pelvilia plus a scalar w.
 * Values are built from components, from Euler angles, from an axis and angle, or from a 3x3
 * matrix. The type offers the Hamilton product, scaling, conjugate, inverse, normalization and
 * spherical interpolation, many of them both by value and in a ref/out form with the same
 * arithmetic. Operators receive their operands by value, so they change only local copies.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Represents a quaternion used for 3D rotations.
/// </summary>
/// <remarks>
/// Quaternions are represented as a 3D vector part and a scalar part.
/// </remarks>
[Serializable]
internal struct Quaternion2 : IEquatable<Quaternion2>
{
	/// <summary>
	/// Vector part of the quaternion; w below is the scalar part.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Vector32 pelvilia;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double w;
	public Quaternion2(Vector32 pelvilia, double w)
	{
		this.pelvilia = pelvilia;
		this.w = w;
	}
	public Quaternion2(double x, double y, double z, double w) : this(new Vector32(x, y, z), w)
	{
	}
	/// <summary>
	/// Each angle is halved before its sine and cosine are taken, because a quaternion holds half
	/// the rotation angle. With h, p and r all 0, every cosine is 1 and every sine 0, giving w = 1
	/// and a zero vector, the same value as Identity.
	/// </summary>
	public Quaternion2(double h, double p, double r)
	{
		p *= 0.5;
		h *= 0.5;
		r *= 0.5;
		double num = Math.Cos(p);
		double num2 = Math.Cos(h);
		double num3 = Math.Cos(r);
		double num4 = Math.Sin(p);
		double num5 = Math.Sin(h);
		double num6 = Math.Sin(r);
		this.w = num * num2 * num3 - num4 * num5 * num6;
		this.pelvilia.X = num4 * num5 * num3 + num * num2 * num6;
		this.pelvilia.Y = num4 * num2 * num3 + num * num5 * num6;
		this.pelvilia.Z = num * num5 * num3 - num4 * num2 * num6;
	}
	public Quaternion2(Vector32 euler) : this(euler.X, euler.Y, euler.Z)
	{
	}
	/// <summary>
	/// The components (0, 0, 0, 1), meaning no rotation. FromAxisAngle returns it for a zero axis,
	/// and Slerp returns it when both inputs are zero or the blend vanishes.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly Quaternion2 Identity = new Quaternion2(0, 0, 0, 1);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Obsolete("Use Pelvilia property instead.")]
	[CLSCompliant(false)]
	[MarkerAttribute5]
	[MetadataAttribute(MetadataKind.Excluded)]
	public Vector32 LegacyAxis
	{
		get
		{
			return this.GetVector();
		}
		set
		{
			this.SetVector(value);
		}
	}
	public Vector32 GetVector()
	{
		return this.pelvilia;
	}
	public void SetVector(Vector32 value)
	{
		this.pelvilia = value;
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[MarkerAttribute5]
	public double VectorX
	{
		get
		{
			return this.pelvilia.X;
		}
		set
		{
			this.pelvilia.X = value;
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[MarkerAttribute5]
	public double VectorY
	{
		get
		{
			return this.pelvilia.Y;
		}
		set
		{
			this.pelvilia.Y = value;
		}
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[MarkerAttribute5]
	public double VectorZ
	{
		get
		{
			return this.pelvilia.Z;
		}
		set
		{
			this.pelvilia.Z = value;
		}
	}
	public double GetScalar()
	{
		return this.w;
	}
	public void SetScalar(double value)
	{
		this.w = value;
	}
	/// <summary>
	/// Gives the two parts of ToAxisAngle through out parameters.
	/// </summary>
	public void ExtractAxisAngle(out Vector32 axis, out double angle)
	{
		Vector32 unused;
		Vector43 axisAngle = this.ToAxisAngle();
		axis = axisAngle.Axis;
		angle = axisAngle.Angle;
	}
	public Vector43 ToAxisAngle()
	{
		Quaternion2 quaternion = this;
		// A scalar above 1 in magnitude would put Acos outside its domain. Only then is the local
		// copy normalized; the struct itself stays untouched.
		if (Math.Abs(quaternion.GetScalar()) > 1.0)
		{
			quaternion.Normalize();
		}
		Vector43 result;
		result = default(Vector43);
		// The angle is 2·acos(w), computed and stored as float.
		result.Angle = 2f * (float)Math.Acos(quaternion.GetScalar());
		// num is sin(angle/2), which is the length of the vector part of a unit quaternion;
		// dividing by it yields a unit axis. Below 0.0001 the axis is set to zero. For Identity, w
		// = 1 gives angle 0 and num 0, so it takes the zero-axis branch.
		float num = (float)Math.Sqrt(1.0 - quaternion.GetScalar() * quaternion.GetScalar());
		if (num > 0.0001f)
		{
			result.Axis = quaternion.GetVector() / num;
		}
		else
		{
			result.Axis = Vector32.Zero;
		}
		return result;
	}
	public double GetNorm()
	{
		return Math.Sqrt(this.GetScalar() * this.GetScalar() + this.GetVector().LengthSquared());
	}
	public double GetNormSquared()
	{
		return this.GetScalar() * this.GetScalar() + this.GetVector().LengthSquared();
	}
	public Quaternion2 NormalizedCopy()
	{
		Quaternion2 result = this;
		result.Normalize();
		return result;
	}
	public void NegateScalar()
	{
		this.SetScalar(-this.GetScalar());
	}
	public Quaternion2 GetConjugate()
	{
		Quaternion2 result = this;
		result.NegateScalar();
		return result;
	}
	/// <summary>
	/// Divides both parts by the norm in place. A zero quaternion leaves a NaN scalar, since 1/0 is
	/// infinity and 0 × infinity is NaN.
	/// </summary>
	public void Normalize()
	{
		double num = 1d / this.GetNorm();
		this.SetVector(this.GetVector() * num);
		this.SetScalar(this.GetScalar() * num);
	}
	public void NegateVector()
	{
		this.SetVector(-this.GetVector());
	}
	public static Quaternion2 Add(Quaternion2 left, Quaternion2 right)
	{
		return new Quaternion2(left.GetVector() + right.GetVector(), left.GetScalar() + right.GetScalar());
	}
	public static void Add(ref Quaternion2 left, ref Quaternion2 right, out Quaternion2 result)
	{
		result = new Quaternion2(left.GetVector() + right.GetVector(), left.GetScalar() + right.GetScalar());
	}
	public static Quaternion2 Subtract(Quaternion2 left, Quaternion2 right)
	{
		return new Quaternion2(left.GetVector() - right.GetVector(), left.GetScalar() - right.GetScalar());
	}
	public static void Subtract(ref Quaternion2 left, ref Quaternion2 right, out Quaternion2 result)
	{
		result = new Quaternion2(left.GetVector() - right.GetVector(), left.GetScalar() - right.GetScalar());
	}
	/// <summary>
	/// Hamilton product. The vector is right.w·left.v + left.w·right.v + left.v × right.v, and the
	/// scalar is left.w·right.w − left.v·right.v. Order matters: with the usual cross product, left
	/// (1,0,0,0) times right (0,1,0,0) gives vector (0,0,1) and scalar 0, while the swapped order
	/// gives (0,0,−1).
	/// </summary>
	public static Quaternion2 Multiply(Quaternion2 left, Quaternion2 right)
	{
		return new Quaternion2(right.GetScalar() * left.GetVector() + left.GetScalar() * right.GetVector() + Vector32.Cross(left.GetVector(), right.GetVector()), left.GetScalar() * right.GetScalar() - Vector32.Dot(left.GetVector(), right.GetVector()));
	}
	public static void Multiply(ref Quaternion2 left, ref Quaternion2 right, out Quaternion2 result)
	{
		result = new Quaternion2(right.GetScalar() * left.GetVector() + left.GetScalar() * right.GetVector() + Vector32.Cross(left.GetVector(), right.GetVector()), left.GetScalar() * right.GetScalar() - Vector32.Dot(left.GetVector(), right.GetVector()));
	}
	/// <summary>
	/// Same arithmetic as Multiply; the quaternion * operator goes through the ref form below.
	/// </summary>
	public static Quaternion2 Compose(Quaternion2 left, Quaternion2 right)
	{
		Quaternion2 result;
		Quaternion2.Compose(ref left, ref right, out result);
		return result;
	}
	public static void Compose(ref Quaternion2 left, ref Quaternion2 right, out Quaternion2 result)
	{
		result = new Quaternion2(right.GetScalar() * left.GetVector() + left.GetScalar() * right.GetVector() + Vector32.Cross(left.GetVector(), right.GetVector()), left.GetScalar() * right.GetScalar() - Vector32.Dot(left.GetVector(), right.GetVector()));
	}
	public static void Scale(ref Quaternion2 quaternion, double scale, out Quaternion2 result)
	{
		result = new Quaternion2(quaternion.VectorX * scale, quaternion.VectorY * scale, quaternion.VectorZ * scale, quaternion.GetScalar() * scale);
	}
	public static Quaternion2 Scale(Quaternion2 quaternion, double scale)
	{
		return new Quaternion2(quaternion.VectorX * scale, quaternion.VectorY * scale, quaternion.VectorZ * scale, quaternion.GetScalar() * scale);
	}
	/// <summary>
	/// Negates the vector part and keeps the scalar; for a unit quaternion this equals the inverse.
	/// </summary>
	public static Quaternion2 Conjugate(Quaternion2 quaternion)
	{
		return new Quaternion2(-quaternion.GetVector(), quaternion.GetScalar());
	}
	public static void Conjugate(ref Quaternion2 quaternion, out Quaternion2 result)
	{
		result = new Quaternion2(-quaternion.GetVector(), quaternion.GetScalar());
	}
	public static Quaternion2 Inverse(Quaternion2 quaternion)
	{
		Quaternion2 result;
		Quaternion2.Inverse(ref quaternion, out result);
		return result;
	}
	/// <summary>
	/// Conjugate divided by the squared norm. For (0, 0, 0, 2) the squared norm is 4, which gives
	/// (0, 0, 0, 0.5). A zero quaternion has no inverse and comes back unchanged.
	/// </summary>
	public static void Inverse(ref Quaternion2 quaternion, out Quaternion2 result)
	{
		double num = quaternion.GetNormSquared();
		if (num != 0.0)
		{
			double num2 = 1 / num;
			result = new Quaternion2(quaternion.GetVector() * -num2, quaternion.GetScalar() * num2);
			return;
		}
		result = quaternion;
	}
	public static Quaternion2 Normalized(Quaternion2 quaternion)
	{
		Quaternion2 result;
		Quaternion2.Normalized(ref quaternion, out result);
		return result;
	}
	/// <summary>
	/// Divides by the norm like Normalize, so a zero input also gives a NaN scalar.
	/// </summary>
	public static void Normalized(ref Quaternion2 quaternion, out Quaternion2 result)
	{
		double num = 1 / quaternion.GetNorm();
		result = new Quaternion2(quaternion.GetVector() * num, quaternion.GetScalar() * num);
	}
	/// <summary>
	/// A zero axis gives Identity. Otherwise the local axis copy is normalized and the angle
	/// halved. Example: axis (0, 0, 2) with angle π becomes vector (0, 0, 1)·sin(π/2) and w =
	/// cos(π/2) = 0, and the result is normalized once more before returning.
	/// </summary>
	public static Quaternion2 FromAxisAngle(Vector32 axis, double angle)
	{
		if (axis.LengthSquared() == 0.0)
		{
			return Quaternion2.Identity;
		}
		Quaternion2 result = Quaternion2.Identity;
		angle *= 0.5;
		axis.Normalize();
		result.SetVector(axis * Math.Sin(angle));
		result.SetScalar(Math.Cos(angle));
		return Quaternion2.Normalized(result);
	}
	public static Quaternion2 FromEuler(double h, double p, double r)
	{
		return new Quaternion2(h, p, r);
	}
	public static Quaternion2 FromVector(Vector32 euler)
	{
		return new Quaternion2(euler);
	}
	/// <summary>
	/// Same formulas as the h, p, r constructor, with X as h, Y as p and Z as r, written straight
	/// into the out value.
	/// </summary>
	public static void FromEulerVector(ref Vector32 euler, out Quaternion2 result)
	{
		double num = Math.Cos(euler.Y * 0.5);
		double num2 = Math.Cos(euler.X * 0.5);
		double num3 = Math.Cos(euler.Z * 0.5);
		double num4 = Math.Sin(euler.Y * 0.5);
		double num5 = Math.Sin(euler.X * 0.5);
		double num6 = Math.Sin(euler.Z * 0.5);
		result.w = num * num2 * num3 - num4 * num5 * num6;
		result.pelvilia.X = num4 * num5 * num3 + num * num2 * num6;
		result.pelvilia.Y = num4 * num2 * num3 + num * num5 * num6;
		result.pelvilia.Z = num * num5 * num3 - num4 * num2 * num6;
	}
	public static Quaternion2 FromMatrix(Matrix3x3 matrix)
	{
		Quaternion2 result;
		Quaternion2.FromMatrix(ref matrix, out result);
		return result;
	}
	/// <summary>
	/// The branch is chosen by the trace and then by the largest diagonal entry, so the square root
	/// is taken of the largest of 1 + trace or 1 + one diagonal entry minus the other two. That
	/// keeps the divisor away from zero. In the positive-trace branch num9 = 2·sqrt(trace + 1) =
	/// 4w. For the identity matrix the trace is 3, so num9 = 4, w = 1, and the off-diagonal
	/// differences give a zero vector.
	/// </summary>
	public static void FromMatrix(ref Matrix3x3 matrix, out Quaternion2 result)
	{
		double num2, num3, num4, num5, num6, num7, num8;
		double num = matrix.Trace();
		double num9;
		if (num > 0d)
		{
			num9 = Math.Sqrt(num + 1) * 2;
			num5 = 1 / num9;
			result.w = num9 * 0.25;
			result.pelvilia.X = (matrix.Row2.Y - matrix.Row1.Z) * num5;
			result.pelvilia.Y = (matrix.Row0.Z - matrix.Row2.X) * num5;
			result.pelvilia.Z = (matrix.Row1.X - matrix.Row0.Y) * num5;
			return;
		}
		// With a non-positive trace, the component of the largest diagonal entry comes from the
		// square root, and the other three come from off-diagonal sums or differences divided by
		// it.
		num2 = matrix.Row0.X;
		num3 = matrix.Row1.Y;
		num4 = matrix.Row2.Z;
		double num10;
		if (num2 > num3 && num2 > num4)
		{
			num10 = Math.Sqrt(1.0 + num2 - num3 - num4) * 2;
			num6 = 1 / num10;
			result.w = (matrix.Row2.Y - matrix.Row1.Z) * num6;
			result.pelvilia.X = num10 * 0.25;
			result.pelvilia.Y = (matrix.Row0.Y + matrix.Row1.X) * num6;
			result.pelvilia.Z = (matrix.Row0.Z + matrix.Row2.X) * num6;
			return;
		}
		double num11;
		// Ties fall through to later branches: equal Row0.X and Row1.Y skip the X branch and are
		// decided here against Row2.Z.
		if (num3 > num4)
		{
			num11 = Math.Sqrt(1.0 + num3 - num2 - num4) * 2;
			num7 = 1 / num11;
			result.w = (matrix.Row0.Z - matrix.Row2.X) * num7;
			result.pelvilia.X = (matrix.Row0.Y + matrix.Row1.X) * num7;
			result.pelvilia.Y = num11 * 0.25;
			result.pelvilia.Z = (matrix.Row1.Z + matrix.Row2.Y) * num7;
			return;
		}
		double num12 = Math.Sqrt(1.0 + num4 - num2 - num3) * 2;
		num8 = 1 / num12;
		result.w = (matrix.Row1.X - matrix.Row0.Y) * num8;
		result.pelvilia.X = (matrix.Row0.Z + matrix.Row2.X) * num8;
		result.pelvilia.Y = (matrix.Row1.Z + matrix.Row2.Y) * num8;
		result.pelvilia.Z = num12 * 0.25;
	}
	/// <summary>
	/// Interpolates from left at amount 0 to right at amount 1. A zero-norm input is replaced by
	/// the other input, and two zero inputs give Identity.
	/// </summary>
	public static Quaternion2 Slerp(Quaternion2 left, Quaternion2 right, double amount)
	{
		if (left.GetNormSquared() == 0.0)
		{
			if (right.GetNormSquared() == 0.0)
			{
				return Quaternion2.Identity;
			}
			return right;
		}
		else
		{
			if (right.GetNormSquared() == 0.0)
			{
				return left;
			}
			// num is the four-part dot product, the cosine of the angle between the inputs. At ±1
			// or beyond, left is returned as it is.
			double num = left.GetScalar() * right.GetScalar() + Vector32.Dot(left.GetVector(), right.GetVector());
			if (num >= 1.0 || num <= -1.0)
			{
				return left;
			}
			// A negative dot means right lies on the far side. Negating it keeps the same rotation
			// and makes the blend follow the shorter arc.
			if (num < 0.0)
			{
				right.SetVector(-right.GetVector());
				right.SetScalar(-right.GetScalar());
				num = -num;
			}
			double num3, num4, num5;
			// Below about 0.99 the weights are sin((1−t)θ)/sin θ and sin(tθ)/sin θ. For orthogonal
			// inputs θ = π/2, so t = 0.5 gives both weights sin(π/4) ≈ 0.707. Closer inputs use
			// the linear weights 1−t and t, which avoids dividing by a sin θ near zero.
			if (num < 0.99000000953674316)
			{
				double num2 = Math.Acos(num);
				num5 = Math.Sin(num2);
				double num6 = 1 / num5;
				num4 = Math.Sin(num2 * (1 - amount)) * num6;
				num3 = Math.Sin(num2 * amount) * num6;
			}
			else
			{
				num4 = 1 - amount;
				num3 = amount;
			}
			Quaternion2 quaternion = new Quaternion2(num4 * left.GetVector() + num3 * right.GetVector(), num4 * left.GetScalar() + num3 * right.GetScalar());
			// The blend is normalized, and a zero blend gives Identity.
			if (quaternion.GetNormSquared() > 0.0)
			{
				return Quaternion2.Normalized(quaternion);
			}
			else
			{
				return Quaternion2.Identity;
			}
		}
	}
	/// <summary>
	/// left is a copy, so changing it here leaves the caller's value as it was.
	/// </summary>
	public static Quaternion2 operator +(Quaternion2 left, Quaternion2 right)
	{
		left.SetVector(left.GetVector() + right.GetVector());
		left.SetScalar(left.GetScalar() + right.GetScalar());
		return left;
	}
	public static Quaternion2 operator -(Quaternion2 left, Quaternion2 right)
	{
		left.SetVector(left.GetVector() - right.GetVector());
		left.SetScalar(left.GetScalar() - right.GetScalar());
		return left;
	}
	public static Quaternion2 operator *(Quaternion2 left, Quaternion2 right)
	{
		Quaternion2.Compose(ref left, ref right, out left);
		return left;
	}
	public static Quaternion2 operator *(Quaternion2 quaternion, double scale)
	{
		Quaternion2.Scale(ref quaternion, scale, out quaternion);
		return quaternion;
	}
	public static Quaternion2 operator *(double scale, Quaternion2 quaternion)
	{
		return new Quaternion2(quaternion.VectorX * scale, quaternion.VectorY * scale, quaternion.VectorZ * scale, quaternion.GetScalar() * scale);
	}
	public static bool operator ==(Quaternion2 left, Quaternion2 right)
	{
		return left.Equals(right);
	}
	public static bool operator !=(Quaternion2 left, Quaternion2 right)
	{
		return !left.Equals(right);
	}
	public override string ToString()
	{
		return string.Format(StringTable2.Lookup(-2077901613), this.GetVector(), this.GetScalar());
	}
	/// <summary>
	/// Only a boxed Quaternion2 can be equal. The check goes through == and from there to the typed
	/// Equals.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (!(obj is Quaternion2))
		{
			return false;
		}
		return this == (Quaternion2)obj;
	}
	/// <summary>
	/// The vector hash is multiplied by 397 before the XOR with the scalar hash, so equal values in
	/// the two parts do not cancel out.
	/// </summary>
	public override int GetHashCode()
	{
		return this.pelvilia.GetHashCode() * 397 ^ this.w.GetHashCode();
	}
	/// <summary>
	/// Exact component comparison with no tolerance, so values that differ only by rounding count
	/// as unequal.
	/// </summary>
	public bool Equals(Quaternion2 other)
	{
		return this.GetVector() == other.GetVector() && this.GetScalar() == other.GetScalar();
	}
}
