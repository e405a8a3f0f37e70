/*
 * A four-component rotation value: pelvilia holds the vector part (evhq, evhr and evhs, exposed as
 * X, Y and Z) and w holds the scalar part. Instance methods such as Normalize and Conjugate change
 * the struct in place. The static methods and operators work on copies and return or write out a
 * new value, so calling a mutating method on a copy leaves the original unchanged. Conversions
 * cover Euler angles, axis-angle form and 3x3 matrices, and Slerp blends two values into a
 * normalized result.
 */
using System;
using System.Diagnostics;

[Serializable]
internal struct Quaternion : IEquatable<Quaternion>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Vector33 pelvilia;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float w;

	public Quaternion(Vector33 pelvilia, float w)
	{
		this.pelvilia = pelvilia;
		this.w = w;
	}

	public Quaternion(float x, float y, float z, float w)
		: this(new Vector33(x, y, z), w)
	{
	}

	/// <summary>
	/// Each angle is halved first. All zeros give (0, 0, 0, 1); rotationY = π alone gives sinY = 1
	/// and cosY ≈ 0, so w ≈ 0, evhr = 1 and the other two components are ≈ 0.
	/// </summary>
	public Quaternion(float rotationX, float rotationY, float rotationZ)
	{
		rotationY *= 0.5f;
		rotationX *= 0.5f;
		rotationZ *= 0.5f;
		float cosY = (float)Math.Cos(rotationY);
		float cosX = (float)Math.Cos(rotationX);
		float cosZ = (float)Math.Cos(rotationZ);
		float sinY = (float)Math.Sin(rotationY);
		float sinX = (float)Math.Sin(rotationX);
		float sinZ = (float)Math.Sin(rotationZ);
		w = cosY * cosX * cosZ - sinY * sinX * sinZ;
		pelvilia.evhq = sinY * sinX * cosZ + cosY * cosX * sinZ;
		pelvilia.evhr = sinY * cosX * cosZ + cosY * sinX * sinZ;
		pelvilia.evhs = cosY * sinX * cosZ - sinY * cosX * sinZ;
	}

	public Quaternion(Vector33 eulerAngles)
		: this(eulerAngles.evhq, eulerAngles.evhr, eulerAngles.evhs)
	{
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly Quaternion Identity = new Quaternion(0f, 0f, 0f, 1f);

	[CLSCompliant(false)]
	[Obsolete("Use Pelvilia property instead.")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Vector33 PELVILIA
	{
		get
		{
			return GetPelvilia();
		}
		set
		{
			SetPelvilia(value);
		}
	}

	public Vector33 GetPelvilia()
	{
		return pelvilia;
	}

	public void SetPelvilia(Vector33 value)
	{
		pelvilia = value;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public float X
	{
		get
		{
			return pelvilia.evhq;
		}
		set
		{
			pelvilia.evhq = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public float Y
	{
		get
		{
			return pelvilia.evhr;
		}
		set
		{
			pelvilia.evhr = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public float Z
	{
		get
		{
			return pelvilia.evhs;
		}
		set
		{
			pelvilia.evhs = value;
		}
	}

	public float GetW()
	{
		return w;
	}

	public void SetW(float value)
	{
		w = value;
	}

	public void ToAxisAngle(out Vector33 axis, out float angle)
	{
		Vector42 axisAngle = ToAxisAngle();
		axis = axisAngle.fjrz;
		angle = axisAngle.bnlh;
	}

	public Vector42 ToAxisAngle()
	{
		// Works on a copy and normalizes only when |w| exceeds 1, which keeps Acos in range; a
		// value with |w| ≤ 1 is used as it is, even if it is not unit length.
		Quaternion q = this;
		if (Math.Abs(q.GetW()) > 1f)
		{
			q.Normalize();
		}
		Vector42 result = default(Vector42);
		result.bnlh = 2f * (float)Math.Acos(q.GetW());
		// When |w| is close to 1, the denominator is at most 0.0001 and the axis cannot be divided
		// out, so Vector33.evht is returned instead. Example: w = 0.7071 with vector (0, 0,
		// 0.7071) gives an angle of 2·acos(0.7071) ≈ π/2 and the axis (0, 0, 1).
		float denominator = (float)Math.Sqrt(1.0 - q.GetW() * q.GetW());
		if (denominator > 0.0001f)
		{
			result.fjrz = q.GetPelvilia() / denominator;
			return result;
		}
		result.fjrz = Vector33.evht;
		return result;
	}

	public float Length()
	{
		// Adds w squared to evic() of the vector part.
		return (float)Math.Sqrt(GetW() * GetW() + GetPelvilia().evic());
	}

	public float LengthSquared()
	{
		return GetW() * GetW() + GetPelvilia().evic();
	}

	public Quaternion Normalized()
	{
		Quaternion result = this;
		result.Normalize();
		return result;
	}

	public void Invert()
	{
		SetW(-GetW());
	}

	public Quaternion Inverted()
	{
		Quaternion result = this;
		result.Invert();
		return result;
	}

	public void Normalize()
	{
		// There is no zero check: a zero quaternion gives 1/0 = infinity, and 0 × infinity makes
		// every component NaN.
		float scale = 1f / Length();
		SetPelvilia(GetPelvilia() * scale);
		SetW(GetW() * scale);
	}

	public void Conjugate()
	{
		SetPelvilia(-GetPelvilia());
	}

	public static Quaternion Add(Quaternion left, Quaternion right)
	{
		return new Quaternion(left.GetPelvilia() + right.GetPelvilia(), left.GetW() + right.GetW());
	}

	public static void Add(ref Quaternion left, ref Quaternion right, out Quaternion result)
	{
		result = new Quaternion(left.GetPelvilia() + right.GetPelvilia(), left.GetW() + right.GetW());
	}

	public static Quaternion Subtract(Quaternion left, Quaternion right)
	{
		return new Quaternion(left.GetPelvilia() - right.GetPelvilia(), left.GetW() - right.GetW());
	}

	public static void Subtract(ref Quaternion left, ref Quaternion right, out Quaternion result)
	{
		result = new Quaternion(left.GetPelvilia() - right.GetPelvilia(), left.GetW() - right.GetW());
	}

	public static Quaternion Mult(Quaternion left, Quaternion right)
	{
		// Operand order matters. The vector part is right.w·left.v + left.w·right.v + evie(left.v,
		// right.v), and the scalar is left.w·right.w − evif(left.v, right.v). Mult and Multiply
		// repeat the same formula.
		return new Quaternion(right.GetW() * left.GetPelvilia() + left.GetW() * right.GetPelvilia() + Vector33.evie(left.GetPelvilia(), right.GetPelvilia()), left.GetW() * right.GetW() - Vector33.evif(left.GetPelvilia(), right.GetPelvilia()));
	}

	public static void Mult(ref Quaternion left, ref Quaternion right, out Quaternion result)
	{
		result = new Quaternion(right.GetW() * left.GetPelvilia() + left.GetW() * right.GetPelvilia() + Vector33.evie(left.GetPelvilia(), right.GetPelvilia()), left.GetW() * right.GetW() - Vector33.evif(left.GetPelvilia(), right.GetPelvilia()));
	}

	public static Quaternion Multiply(Quaternion left, Quaternion right)
	{
		Multiply(ref left, ref right, out var result);
		return result;
	}

	public static void Multiply(ref Quaternion left, ref Quaternion right, out Quaternion result)
	{
		result = new Quaternion(right.GetW() * left.GetPelvilia() + left.GetW() * right.GetPelvilia() + Vector33.evie(left.GetPelvilia(), right.GetPelvilia()), left.GetW() * right.GetW() - Vector33.evif(left.GetPelvilia(), right.GetPelvilia()));
	}

	public static void Multiply(ref Quaternion quaternion, float scale, out Quaternion result)
	{
		// Scales all four components, so (1, 2, 3, 4) with scale 0.5 gives (0.5, 1, 1.5, 2).
		result = new Quaternion(quaternion.X * scale, quaternion.Y * scale, quaternion.Z * scale, quaternion.GetW() * scale);
	}

	public static Quaternion Multiply(Quaternion quaternion, float scale)
	{
		return new Quaternion(quaternion.X * scale, quaternion.Y * scale, quaternion.Z * scale, quaternion.GetW() * scale);
	}

	public static Quaternion Conjugate(Quaternion q)
	{
		return new Quaternion(-q.GetPelvilia(), q.GetW());
	}

	public static void Conjugate(ref Quaternion q, out Quaternion result)
	{
		result = new Quaternion(-q.GetPelvilia(), q.GetW());
	}

	public static Quaternion Invert(Quaternion q)
	{
		Invert(ref q, out var result);
		return result;
	}

	public static void Invert(ref Quaternion q, out Quaternion result)
	{
		// A zero quaternion is returned unchanged rather than dividing by zero. Otherwise the
		// vector part is scaled by −1/|q|² and w by 1/|q|², so (0, 0, 1, 1), with |q|² = 2,
		// becomes (0, 0, −0.5, 0.5).
		float lengthSquared = q.LengthSquared();
		if (lengthSquared != 0f)
		{
			float inverse = 1f / lengthSquared;
			result = new Quaternion(q.GetPelvilia() * (0f - inverse), q.GetW() * inverse);
		}
		else
		{
			result = q;
		}
	}

	public static Quaternion Normalize(Quaternion q)
	{
		Normalize(ref q, out var result);
		return result;
	}

	public static void Normalize(ref Quaternion q, out Quaternion result)
	{
		float scale = 1f / q.Length();
		result = new Quaternion(q.GetPelvilia() * scale, q.GetW() * scale);
	}

	public static Quaternion FromAxisAngle(Vector33 axis, float angle)
	{
		// A zero axis gives Identity whatever the angle. Otherwise the axis is scaled by
		// sin(angle/2) and the result is normalized, so a non-unit axis still yields a unit value:
		// axis (0, 0, 2) with angle π gives (0, 0, 2, ≈0), then (0, 0, 1, ≈0).
		if (axis.evic() == 0f)
		{
			return Identity;
		}
		Quaternion result = Identity;
		angle *= 0.5f;
		axis.evie();
		result.SetPelvilia(axis * (float)Math.Sin(angle));
		result.SetW((float)Math.Cos(angle));
		return Normalize(result);
	}

	public static Quaternion FromEulerAngles(float rotationX, float rotationY, float rotationZ)
	{
		return new Quaternion(rotationX, rotationY, rotationZ);
	}

	public static Quaternion FromEulerAngles(Vector33 eulerAngles)
	{
		return new Quaternion(eulerAngles);
	}

	public static void FromEulerAngles(ref Vector33 eulerAngles, out Quaternion result)
	{
		// Uses the same formulas as the Euler-angle constructor, writing field by field into the
		// out result.
		float cosY = (float)Math.Cos(eulerAngles.evhr * 0.5f);
		float cosX = (float)Math.Cos(eulerAngles.evhq * 0.5f);
		float cosZ = (float)Math.Cos(eulerAngles.evhs * 0.5f);
		float sinY = (float)Math.Sin(eulerAngles.evhr * 0.5f);
		float sinX = (float)Math.Sin(eulerAngles.evhq * 0.5f);
		float sinZ = (float)Math.Sin(eulerAngles.evhs * 0.5f);
		result.w = cosY * cosX * cosZ - sinY * sinX * sinZ;
		result.pelvilia.evhq = sinY * sinX * cosZ + cosY * cosX * sinZ;
		result.pelvilia.evhr = sinY * cosX * cosZ + cosY * sinX * sinZ;
		result.pelvilia.evhs = cosY * sinX * cosZ - sinY * cosX * sinZ;
	}

	public static Quaternion FromMatrix(Matrix3x32 matrix)
	{
		FromMatrix(ref matrix, out var result);
		return result;
	}

	public static void FromMatrix(ref Matrix3x32 matrix, out Quaternion result)
	{
		float inverseX;
		float inverseY;
		float inverseZ;
		float trace = matrix.Trace();
		// When Trace() is above 0, the scalar part comes first: a trace of 3 gives scale =
		// sqrt(4)·2 = 4 and w = 1. The other components are differences of mirrored off-diagonal
		// entries divided by scale.
		if (trace > 0f)
		{
			float scale = (float)Math.Sqrt(trace + 1f) * 2f;
			float inverse = 1f / scale;
			result.w = scale * 0.25f;
			result.pelvilia.evhq = (matrix.Row2.evhr - matrix.Row1.evhs) * inverse;
			result.pelvilia.evhr = (matrix.Row0.evhs - matrix.Row2.evhq) * inverse;
			result.pelvilia.evhs = (matrix.Row1.evhq - matrix.Row0.evhr) * inverse;
			return;
		}
		float m00 = matrix.Row0.evhq;
		float m11 = matrix.Row1.evhr;
		float m22 = matrix.Row2.evhs;
		// Otherwise the branch follows the largest diagonal entry, which makes its square-root
		// argument the largest of the three. A tie between m00 and m11 goes to the m11 branch, and
		// a tie involving m22 goes to the last branch. Example: diagonal (1, −1, −1) takes the
		// first branch with scale = sqrt(4)·2 = 4 and X = 1.
		if (m00 > m11 && m00 > m22)
		{
			float scale = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
			inverseX = 1f / scale;
			result.w = (matrix.Row2.evhr - matrix.Row1.evhs) * inverseX;
			result.pelvilia.evhq = scale * 0.25f;
			result.pelvilia.evhr = (matrix.Row0.evhr + matrix.Row1.evhq) * inverseX;
			result.pelvilia.evhs = (matrix.Row0.evhs + matrix.Row2.evhq) * inverseX;
		}
		else if (m11 > m22)
		{
			float scale = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
			inverseY = 1f / scale;
			result.w = (matrix.Row0.evhs - matrix.Row2.evhq) * inverseY;
			result.pelvilia.evhq = (matrix.Row0.evhr + matrix.Row1.evhq) * inverseY;
			result.pelvilia.evhr = scale * 0.25f;
			result.pelvilia.evhs = (matrix.Row1.evhs + matrix.Row2.evhr) * inverseY;
		}
		else
		{
			float scale = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
			inverseZ = 1f / scale;
			result.w = (matrix.Row1.evhq - matrix.Row0.evhr) * inverseZ;
			result.pelvilia.evhq = (matrix.Row0.evhs + matrix.Row2.evhq) * inverseZ;
			result.pelvilia.evhr = (matrix.Row1.evhs + matrix.Row2.evhr) * inverseZ;
			result.pelvilia.evhs = scale * 0.25f;
		}
	}

	public static Quaternion Slerp(Quaternion from, Quaternion to, float blend)
	{
		// A zero-length input is treated as absent: the other value is returned unchanged, or
		// Identity if both are zero.
		if (from.LengthSquared() == 0f)
		{
			if (to.LengthSquared() == 0f)
			{
				return Identity;
			}
			return to;
		}
		if (to.LengthSquared() == 0f)
		{
			return from;
		}
		float cosHalfAngle = from.GetW() * to.GetW() + Vector33.evif(from.GetPelvilia(), to.GetPelvilia());
		// A term at or beyond ±1 returns from unchanged, without blending or normalizing.
		if (cosHalfAngle >= 1f || cosHalfAngle <= -1f)
		{
			return from;
		}
		// q and −q describe the same rotation, so to is negated to make the term non-negative and
		// blend along the shorter arc.
		if (cosHalfAngle < 0f)
		{
			to.SetPelvilia(-to.GetPelvilia());
			to.SetW(0f - to.GetW());
			cosHalfAngle = 0f - cosHalfAngle;
		}
		float blendFrom;
		float blendTo;
		// Below 0.99 the spherical weights apply: a term of 0 gives halfAngle = π/2, and blend 0.5
		// then gives both weights sin(π/4) ≈ 0.7071. From 0.99 up, linear weights avoid dividing
		// by a tiny sine.
		if (cosHalfAngle < 0.99f)
		{
			float halfAngle = (float)Math.Acos(cosHalfAngle);
			float sinHalfAngle = (float)Math.Sin(halfAngle);
			float oneOverSinHalfAngle = 1f / sinHalfAngle;
			blendFrom = (float)Math.Sin(halfAngle * (1f - blend)) * oneOverSinHalfAngle;
			blendTo = (float)Math.Sin(halfAngle * blend) * oneOverSinHalfAngle;
		}
		else
		{
			blendFrom = 1f - blend;
			blendTo = blend;
		}
		Quaternion result = new Quaternion(blendFrom * from.GetPelvilia() + blendTo * to.GetPelvilia(), blendFrom * from.GetW() + blendTo * to.GetW());
		// The blend is normalized, and a zero-length result falls back to Identity.
		if (result.LengthSquared() > 0f)
		{
			return Normalize(result);
		}
		return Identity;
	}

	public static Quaternion operator +(Quaternion left, Quaternion right)
	{
		// left is a copy here, so changing it does not affect the caller's value.
		left.SetPelvilia(left.GetPelvilia() + right.GetPelvilia());
		left.SetW(left.GetW() + right.GetW());
		return left;
	}

	public static Quaternion operator -(Quaternion left, Quaternion right)
	{
		left.SetPelvilia(left.GetPelvilia() - right.GetPelvilia());
		left.SetW(left.GetW() - right.GetW());
		return left;
	}

	public static Quaternion operator *(Quaternion left, Quaternion right)
	{
		// The product is computed from left's old values before the out assignment overwrites
		// left.
		Multiply(ref left, ref right, out left);
		return left;
	}

	public static Quaternion operator *(Quaternion quaternion, float scale)
	{
		Multiply(ref quaternion, scale, out quaternion);
		return quaternion;
	}

	public static Quaternion operator *(float scale, Quaternion quaternion)
	{
		return new Quaternion(quaternion.X * scale, quaternion.Y * scale, quaternion.Z * scale, quaternion.GetW() * scale);
	}

	public static bool operator ==(Quaternion left, Quaternion right)
	{
		// The comparison is exact, so values that differ only by rounding are unequal, and a NaN w
		// never compares equal.
		return left.Equals(right);
	}

	public static bool operator !=(Quaternion left, Quaternion right)
	{
		return !left.Equals(right);
	}

	public override string ToString()
	{
		return string.Format(StringTable2.Lookup(-2077901613), GetPelvilia(), GetW());
	}

	public override bool Equals(object other)
	{
		if (!(other is Quaternion))
		{
			return false;
		}
		return this == (Quaternion)other;
	}

	public override int GetHashCode()
	{
		// Multiplication binds tighter than ^, so this is (vector hash × 397) XOR the hash of w.
		return pelvilia.GetHashCode() * 397 ^ w.GetHashCode();
	}

	public bool Equals(Quaternion other)
	{
		return GetPelvilia() == other.GetPelvilia() && GetW() == other.GetW();
	}
}
