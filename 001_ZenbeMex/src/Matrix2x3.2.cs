/*
 * A mutable 2-row by 3-column float matrix kept as two row vectors. Each row's components dfwt,
 * dfwu and dfwv hold columns 0, 1 and 2, so M12 is Row0.dfwu. Most operations are a static method
 * that takes operands by ref and fills an out result, with a value-returning overload and an
 * operator that call it. Multiplying on the right by a 3x2, 3x3 or Matrix4x42 gives a 2x2, 2x3 or
 * 2x4 result. Equality compares both rows.
 */
using System;
using System.Diagnostics;

internal struct Matrix2x3 : IEquatable<Matrix2x3>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Vector3Row Row0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Vector3Row Row1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly Matrix2x3 Identity = new Matrix2x3(1f, 0f, 0f, 0f, 1f, 0f);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public float this[int row, int column]
	{
		get
		{
			switch (row)
			{
			case 0:
				return Row0[column];
			case 1:
				return Row1[column];
			default:
				throw new IndexOutOfRangeException(string.Concat(new object[4]
				{
					StringTable.cgza(1246032042),
					row,
					StringTable.cgza(1247083913),
					column
				}) + StringTable.cgza(1247083896));
			}
		}
		set
		{
			switch (row)
			{
			case 0:
				// Row0 is a field, so the indexed assignment changes this matrix's row in place
				// rather than a copy.
				Row0[column] = value;
				break;
			case 1:
				Row1[column] = value;
				break;
			default:
				throw new IndexOutOfRangeException(string.Concat(new object[4]
				{
					StringTable.cgza(1246032006),
					row,
					StringTable.cgza(1247083913),
					column
				}) + StringTable.cgza(1247083896));
			}
		}
	}

	public Matrix2x3(Vector3Row row0, Vector3Row row1)
	{
		Row0 = row0;
		Row1 = row1;
	}

	public Matrix2x3(float m11, float m12, float m13, float m21, float m22, float m23)
	{
		Row0 = new Vector3Row(m11, m12, m13);
		Row1 = new Vector3Row(m21, m22, m23);
	}

	/// <summary>
	/// A column holds the same component from both rows, so its Vector2 has two entries; for
	/// Identity, GetColumn0 is (1,0).
	/// </summary>
	public Vector2 GetColumn0()
	{
		return new Vector2(Row0.dfwt, Row1.dfwt);
	}

	public void SetColumn0(Vector2 value)
	{
		Row0.dfwt = value.X;
		// ekte is the Vector2's second component and goes into the second row.
		Row1.dfwt = value.ekte;
	}

	public Vector2 GetColumn1()
	{
		return new Vector2(Row0.dfwu, Row1.dfwu);
	}

	public void SetColumn1(Vector2 value)
	{
		Row0.dfwu = value.X;
		Row1.dfwu = value.ekte;
	}

	public Vector2 GetColumn2()
	{
		return new Vector2(Row0.dfwv, Row1.dfwv);
	}

	public void SetColumn2(Vector2 value)
	{
		Row0.dfwv = value.X;
		Row1.dfwv = value.ekte;
	}

	public float GetM11()
	{
		return Row0.dfwt;
	}

	public void SetM11(float value)
	{
		Row0.dfwt = value;
	}

	public float GetM12()
	{
		return Row0.dfwu;
	}

	public void SetM12(float value)
	{
		Row0.dfwu = value;
	}

	public float GetM13()
	{
		return Row0.dfwv;
	}

	public void SetM13(float value)
	{
		Row0.dfwv = value;
	}

	public float GetM21()
	{
		return Row1.dfwt;
	}

	public void SetM21(float value)
	{
		Row1.dfwt = value;
	}

	public float GetM22()
	{
		return Row1.dfwu;
	}

	public void SetM22(float value)
	{
		Row1.dfwu = value;
	}

	public float GetM23()
	{
		return Row1.dfwv;
	}

	public void SetM23(float value)
	{
		Row1.dfwv = value;
	}

	/// <summary>
	/// The diagonal of a 2x3 matrix has only M11 and M22; column 2 has no diagonal entry.
	/// </summary>
	public Vector2 GetDiagonal()
	{
		return new Vector2(Row0.dfwt, Row1.dfwu);
	}

	public void SetDiagonal(Vector2 value)
	{
		Row0.dfwt = value.X;
		Row1.dfwu = value.ekte;
	}

	/// <summary>
	/// The trace sums M11 and M22 only; Identity gives 2.
	/// </summary>
	public float GetTrace()
	{
		return Row0.dfwt + Row1.dfwu;
	}

	/// <summary>
	/// Fills the rows (cos, sin, 0) and (-sin, cos, 0). For radians = 0 this is Identity; for π/2
	/// it is about (0,1,0) over (-1,0,0), because float cos(π/2) is only near zero. Every field of
	/// the out struct is written, which C# requires before returning.
	/// </summary>
	public static void CreateRotation(float radians, out Matrix2x3 result)
	{
		float cos = (float)Math.Cos(radians);
		float sin = (float)Math.Sin(radians);
		result.Row0.dfwt = cos;
		result.Row0.dfwu = sin;
		result.Row0.dfwv = 0f;
		result.Row1.dfwt = -sin;
		result.Row1.dfwu = cos;
		result.Row1.dfwv = 0f;
	}

	public static Matrix2x3 CreateRotation(float radians)
	{
		CreateRotation(radians, out var result);
		return result;
	}

	/// <summary>
	/// Uniform scale puts the same factor on both diagonal entries and zeros elsewhere; scale 2
	/// gives (2,0,0) over (0,2,0).
	/// </summary>
	public static void CreateScale(float scale, out Matrix2x3 result)
	{
		result.Row0.dfwt = scale;
		result.Row0.dfwu = 0f;
		result.Row0.dfwv = 0f;
		result.Row1.dfwt = 0f;
		result.Row1.dfwu = scale;
		result.Row1.dfwv = 0f;
	}

	public static Matrix2x3 CreateScale(float scale)
	{
		CreateScale(scale, out var result);
		return result;
	}

	/// <summary>
	/// X scales the first row's diagonal entry and ekte the second's.
	/// </summary>
	public static void CreateScale(Vector2 scale, out Matrix2x3 result)
	{
		result.Row0.dfwt = scale.X;
		result.Row0.dfwu = 0f;
		result.Row0.dfwv = 0f;
		result.Row1.dfwt = 0f;
		result.Row1.dfwu = scale.ekte;
		result.Row1.dfwv = 0f;
	}

	public static Matrix2x3 CreateScale(Vector2 scale)
	{
		CreateScale(scale, out var result);
		return result;
	}

	public static void CreateScale(float scaleX, float scaleY, out Matrix2x3 result)
	{
		result.Row0.dfwt = scaleX;
		result.Row0.dfwu = 0f;
		result.Row0.dfwv = 0f;
		result.Row1.dfwt = 0f;
		result.Row1.dfwu = scaleY;
		result.Row1.dfwv = 0f;
	}

	public static Matrix2x3 CreateScale(float scaleX, float scaleY)
	{
		CreateScale(scaleX, scaleY, out var result);
		return result;
	}

	/// <summary>
	/// Every one of the six entries is multiplied; the third column is scaled too, not just the 2x2
	/// part.
	/// </summary>
	public static void Multiply(ref Matrix2x3 matrix, float scalar, out Matrix2x3 result)
	{
		result.Row0.dfwt = matrix.Row0.dfwt * scalar;
		result.Row0.dfwu = matrix.Row0.dfwu * scalar;
		result.Row0.dfwv = matrix.Row0.dfwv * scalar;
		result.Row1.dfwt = matrix.Row1.dfwt * scalar;
		result.Row1.dfwu = matrix.Row1.dfwu * scalar;
		result.Row1.dfwv = matrix.Row1.dfwv * scalar;
	}

	public static Matrix2x3 Multiply(Matrix2x3 matrix, float scalar)
	{
		Multiply(ref matrix, scalar, out var result);
		return result;
	}

	/// <summary>
	/// A standard row-by-column product, where result(i,j) = Σk left(i,k)·right(k,j). The rows of
	/// right are dztw, dztx and dzty, each with components X and ekte. For example, Identity times
	/// a 3x2 matrix returns that matrix's first two rows.
	/// </summary>
	public static void Multiply(ref Matrix2x3 left, ref Matrix3x2 right, out Matrix2x2 result)
	{
		float a11 = left.Row0.dfwt;
		float a12 = left.Row0.dfwu;
		float a13 = left.Row0.dfwv;
		float a21 = left.Row1.dfwt;
		float a22 = left.Row1.dfwu;
		float a23 = left.Row1.dfwv;
		float b11 = right.dztw.X;
		float b12 = right.dztw.ekte;
		float b21 = right.dztx.X;
		float b22 = right.dztx.ekte;
		float b31 = right.dzty.X;
		float b32 = right.dzty.ekte;
		result.Row0.X = a11 * b11 + a12 * b21 + a13 * b31;
		result.Row0.ekte = a11 * b12 + a12 * b22 + a13 * b32;
		result.Row1.X = a21 * b11 + a22 * b21 + a23 * b31;
		result.Row1.ekte = a21 * b12 + a22 * b22 + a23 * b32;
	}

	public static Matrix2x2 Multiply(Matrix2x3 left, Matrix3x2 right)
	{
		Multiply(ref left, ref right, out var result);
		return result;
	}

	public static void Multiply(ref Matrix2x3 left, ref Matrix3x3 right, out Matrix2x3 result)
	{
		// All inputs are read into locals before any output is written. So passing the same
		// variable as left and result still multiplies the original values.
		float a11 = left.Row0.dfwt;
		float a12 = left.Row0.dfwu;
		float a13 = left.Row0.dfwv;
		float a21 = left.Row1.dfwt;
		float a22 = left.Row1.dfwu;
		float a23 = left.Row1.dfwv;
		// The 3x3 right operand's rows are cogh, cogi and cogj, read in that order as rows 1 to 3.
		float b11 = right.cogh.dfwt;
		float b12 = right.cogh.dfwu;
		float b13 = right.cogh.dfwv;
		float b21 = right.cogi.dfwt;
		float b22 = right.cogi.dfwu;
		float b23 = right.cogi.dfwv;
		float b31 = right.cogj.dfwt;
		float b32 = right.cogj.dfwu;
		float b33 = right.cogj.dfwv;
		result.Row0.dfwt = a11 * b11 + a12 * b21 + a13 * b31;
		result.Row0.dfwu = a11 * b12 + a12 * b22 + a13 * b32;
		result.Row0.dfwv = a11 * b13 + a12 * b23 + a13 * b33;
		result.Row1.dfwt = a21 * b11 + a22 * b21 + a23 * b31;
		result.Row1.dfwu = a21 * b12 + a22 * b22 + a23 * b32;
		result.Row1.dfwv = a21 * b13 + a22 * b23 + a23 * b33;
	}

	public static Matrix2x3 Multiply(Matrix2x3 left, Matrix3x3 right)
	{
		Multiply(ref left, ref right, out var result);
		return result;
	}

	public static void Multiply(ref Matrix2x3 left, ref Matrix4x42 right, out Matrix2x4 result)
	{
		float a11 = left.Row0.dfwt;
		float a12 = left.Row0.dfwu;
		float a13 = left.Row0.dfwv;
		float a21 = left.Row1.dfwt;
		float a22 = left.Row1.dfwu;
		float a23 = left.Row1.dfwv;
		// Only the three rows ajxu, ajxv and ajxw of right, each with four components aywn to
		// aywq, are read, as a 3-column left operand requires. The result rows are dfqp and dfqq.
		float b11 = right.ajxu.aywn;
		float b12 = right.ajxu.aywo;
		float b13 = right.ajxu.aywp;
		float b14 = right.ajxu.aywq;
		float b21 = right.ajxv.aywn;
		float b22 = right.ajxv.aywo;
		float b23 = right.ajxv.aywp;
		float b24 = right.ajxv.aywq;
		float b31 = right.ajxw.aywn;
		float b32 = right.ajxw.aywo;
		float b33 = right.ajxw.aywp;
		float b34 = right.ajxw.aywq;
		result.dfqp.aywn = a11 * b11 + a12 * b21 + a13 * b31;
		result.dfqp.aywo = a11 * b12 + a12 * b22 + a13 * b32;
		result.dfqp.aywp = a11 * b13 + a12 * b23 + a13 * b33;
		result.dfqp.aywq = a11 * b14 + a12 * b24 + a13 * b34;
		result.dfqq.aywn = a21 * b11 + a22 * b21 + a23 * b31;
		result.dfqq.aywo = a21 * b12 + a22 * b22 + a23 * b32;
		result.dfqq.aywp = a21 * b13 + a22 * b23 + a23 * b33;
		result.dfqq.aywq = a21 * b14 + a22 * b24 + a23 * b34;
	}

	public static Matrix2x4 Multiply(Matrix2x3 left, Matrix4x42 right)
	{
		Multiply(ref left, ref right, out var result);
		return result;
	}

	/// <summary>
	/// Each output entry depends only on the same entry of the inputs, so result may be the same
	/// variable as either operand.
	/// </summary>
	public static void Add(ref Matrix2x3 left, ref Matrix2x3 right, out Matrix2x3 result)
	{
		result.Row0.dfwt = left.Row0.dfwt + right.Row0.dfwt;
		result.Row0.dfwu = left.Row0.dfwu + right.Row0.dfwu;
		result.Row0.dfwv = left.Row0.dfwv + right.Row0.dfwv;
		result.Row1.dfwt = left.Row1.dfwt + right.Row1.dfwt;
		result.Row1.dfwu = left.Row1.dfwu + right.Row1.dfwu;
		result.Row1.dfwv = left.Row1.dfwv + right.Row1.dfwv;
	}

	public static Matrix2x3 Add(Matrix2x3 left, Matrix2x3 right)
	{
		Add(ref left, ref right, out var result);
		return result;
	}

	public static void Subtract(ref Matrix2x3 left, ref Matrix2x3 right, out Matrix2x3 result)
	{
		result.Row0.dfwt = left.Row0.dfwt - right.Row0.dfwt;
		result.Row0.dfwu = left.Row0.dfwu - right.Row0.dfwu;
		result.Row0.dfwv = left.Row0.dfwv - right.Row0.dfwv;
		result.Row1.dfwt = left.Row1.dfwt - right.Row1.dfwt;
		result.Row1.dfwu = left.Row1.dfwu - right.Row1.dfwu;
		result.Row1.dfwv = left.Row1.dfwv - right.Row1.dfwv;
	}

	public static Matrix2x3 Subtract(Matrix2x3 left, Matrix2x3 right)
	{
		Subtract(ref left, ref right, out var result);
		return result;
	}

	/// <summary>
	/// Row0 becomes the first component of every 3x2 row, and Row1 the second. So (1,2,3) over
	/// (4,5,6) transposes to rows (1,4), (2,5) and (3,6).
	/// </summary>
	public static void Transpose(ref Matrix2x3 matrix, out Matrix3x2 result)
	{
		result.dztw.X = matrix.Row0.dfwt;
		result.dztw.ekte = matrix.Row1.dfwt;
		result.dztx.X = matrix.Row0.dfwu;
		result.dztx.ekte = matrix.Row1.dfwu;
		result.dzty.X = matrix.Row0.dfwv;
		result.dzty.ekte = matrix.Row1.dfwv;
	}

	public static Matrix3x2 Transpose(Matrix2x3 matrix)
	{
		Transpose(ref matrix, out var result);
		return result;
	}

	/// <summary>
	/// Both operand orders scale every entry, so 2*m equals m*2.
	/// </summary>
	public static Matrix2x3 operator *(float left, Matrix2x3 right)
	{
		return Multiply(right, left);
	}

	public static Matrix2x3 operator *(Matrix2x3 left, float right)
	{
		return Multiply(left, right);
	}

	public static Matrix2x2 operator *(Matrix2x3 left, Matrix3x2 right)
	{
		return Multiply(left, right);
	}

	public static Matrix2x3 operator *(Matrix2x3 left, Matrix3x3 right)
	{
		return Multiply(left, right);
	}

	public static Matrix2x4 operator *(Matrix2x3 left, Matrix4x42 right)
	{
		return Multiply(left, right);
	}

	public static Matrix2x3 operator +(Matrix2x3 left, Matrix2x3 right)
	{
		return Add(left, right);
	}

	public static Matrix2x3 operator -(Matrix2x3 left, Matrix2x3 right)
	{
		return Subtract(left, right);
	}

	/// <summary>
	/// Equality is exact, entry by entry through the rows' own ==, with no tolerance. Two results
	/// that differ only by float rounding are not equal.
	/// </summary>
	public static bool operator ==(Matrix2x3 left, Matrix2x3 right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(Matrix2x3 left, Matrix2x3 right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Formats the two rows with a pattern taken from StringTable.
	/// </summary>
	public override string ToString()
	{
		return string.Format(StringTable.cgza(1246031965), Row0, Row1);
	}

	public override int GetHashCode()
	{
		// Multiplying by 397 before the XOR makes the rows count differently, so swapping Row0 and
		// Row1 usually changes the hash.
		return Row0.GetHashCode() * 397 ^ Row1.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		// Null and any non-Matrix2x3 object compare unequal.
		if (!(obj is Matrix2x3 other))
		{
			return false;
		}
		return Equals(other);
	}

	public bool Equals(Matrix2x3 other)
	{
		// Row1 is compared only when Row0 already matches.
		if (Row0 == other.Row0)
		{
			return Row1 == other.Row1;
		}
		return false;
	}
}
