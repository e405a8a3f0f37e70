/*
 * Represents a 3x3 float matrix as three row vectors whose components evhq, evhr and evhs serve as
 * columns 0, 1 and 2 in the element accessors. Static methods with ref and out parameters do the
 * arithmetic, and the by-value overloads and operators copy their inputs and call them.
 * FromQuaternion splits the quaternion into an axis and an angle and builds the matrix with
 * CreateFromAxisAngle, whose layout matches CreateRotationX, Y and Z. Inversion runs Gauss-Jordan
 * elimination with full pivoting on a float[3,3] copy. GetInverse, GetNormalized and the other
 * copying Get methods leave this unchanged.
 */
using System;
using System.Diagnostics;

[Serializable]
internal struct Matrix3x32 : IEquatable<Matrix3x32>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Vector33 Row0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Vector33 Row1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Vector33 Row2;

	public Matrix3x32(Vector33 row0, Vector33 row1, Vector33 row2)
	{
		Row0 = row0;
		Row1 = row1;
		Row2 = row2;
	}

	public Matrix3x32(float m00, float m01, float m02,
		float m10, float m11, float m12,
		float m20, float m21, float m22)
	{
		Row0 = new Vector33(m00, m01, m02);
		Row1 = new Vector33(m10, m11, m12);
		Row2 = new Vector33(m20, m21, m22);
	}

	public Matrix3x32(Matrix4x42 matrix)
	{
		Row0 = matrix.aqyw.fjrz;
		Row1 = matrix.aqyx.fjrz;
		Row2 = matrix.aqyy.fjrz;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly Matrix3x32 Identity = new Matrix3x32(Vector33.evht, Vector33.evhu, Vector33.evhv);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly Matrix3x32 Uniform = new Matrix3x32(Vector33.evhw, Vector33.evhw, Vector33.evhw);

	/// <summary>
	/// Expands the determinant into its six diagonal products (rule of Sarrus); e.g. rows (2,0,0),
	/// (0,3,0), (0,0,4) give 2*3*4 = 24.
	/// </summary>
	public float Determinant()
	{
		float m11 = Row0.evhq, m12 = Row0.evhr, m13 = Row0.evhs;
		float m21 = Row1.evhq, m22 = Row1.evhr, m23 = Row1.evhs;
		float m31 = Row2.evhq, m32 = Row2.evhr, m33 = Row2.evhs;

		return m11 * m22 * m33 + m12 * m23 * m31 + m13 * m21 * m32
			- m13 * m22 * m31 - m11 * m23 * m32 - m12 * m21 * m33;
	}

	public Vector33 GetColumnX()
	{
		return new Vector33(Row0.evhq, Row1.evhq, Row2.evhq);
	}

	public Vector33 GetColumnY()
	{
		return new Vector33(Row0.evhr, Row1.evhr, Row2.evhr);
	}

	public Vector33 GetColumnZ()
	{
		return new Vector33(Row0.evhs, Row1.evhs, Row2.evhs);
	}

	public float GetM00()
	{
		return Row0.evhq;
	}

	public void SetM00(float value)
	{
		Row0.evhq = value;
	}

	public float GetM01()
	{
		return Row0.evhr;
	}

	public void SetM01(float value)
	{
		Row0.evhr = value;
	}

	public float GetM02()
	{
		return Row0.evhs;
	}

	public void SetM02(float value)
	{
		Row0.evhs = value;
	}

	public float GetM10()
	{
		return Row1.evhq;
	}

	public void SetM10(float value)
	{
		Row1.evhq = value;
	}

	public float GetM11()
	{
		return Row1.evhr;
	}

	public void SetM11(float value)
	{
		Row1.evhr = value;
	}

	public float GetM12()
	{
		return Row1.evhs;
	}

	public void SetM12(float value)
	{
		Row1.evhs = value;
	}

	public float GetM20()
	{
		return Row2.evhq;
	}

	public void SetM20(float value)
	{
		Row2.evhq = value;
	}

	public float GetM21()
	{
		return Row2.evhr;
	}

	public void SetM21(float value)
	{
		Row2.evhr = value;
	}

	public float GetM22()
	{
		return Row2.evhs;
	}

	public void SetM22(float value)
	{
		Row2.evhs = value;
	}

	public Vector33 GetDiagonal()
	{
		return new Vector33(Row0.evhq, Row1.evhr, Row2.evhs);
	}

	/// <summary>
	/// Only the three diagonal entries change; off-diagonal values are kept.
	/// </summary>
	public void SetDiagonal(Vector33 value)
	{
		Row0.evhq = value.evhq;
		Row1.evhr = value.evhr;
		Row2.evhs = value.evhs;
	}

	/// <summary>
	/// For the diagonal matrix above, the trace is 2 + 3 + 4 = 9.
	/// </summary>
	public float Trace()
	{
		return Row0.evhq + Row1.evhr + Row2.evhs;
	}

	/// <summary>
	/// The row picks a field and the column goes to the Vector33 indexer. A row outside 0 to 2
	/// throws IndexOutOfRangeException, with both indexes in the message.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public float this[int row, int column]
	{
		get
		{
			if (row == 0)
				return Row0[column];
			if (row == 1)
				return Row1[column];
			if (row == 2)
				return Row2[column];

			throw new IndexOutOfRangeException(StringTable2.Lookup(-2077893635) + row + StringTable2.Lookup(-2076844183) + column + StringTable2.Lookup(-2076844136));
		}
		set
		{
			if (row == 0)
				Row0[column] = value;
			else if (row == 1)
				Row1[column] = value;
			else if (row == 2)
				Row2[column] = value;
			else
				throw new IndexOutOfRangeException(StringTable2.Lookup(-2077894135) + row + StringTable2.Lookup(-2076844183) + column + StringTable2.Lookup(-2076844136));
		}
	}

	/// <summary>
	/// Replaces this with ComputeInverse's result, so a singular matrix can throw from there;
	/// GetInverse checks the determinant first.
	/// </summary>
	public void Invert()
	{ this = Inverse(this); }

	public void Transpose()
	{ this = Transpose(this); }

	public Matrix3x32 GetDividedByDeterminant()
	{
		// Matrix3x32 is a struct, so only the copy is divided and this stays as it was.
		var copy = this;
		copy.DivideByDeterminant();
		return copy;
	}

	public void DivideByDeterminant()
	{
		// The determinant is computed once, before any row changes, so all three rows are divided
		// by the same value.
		var det = Determinant();
		Row0 /= det;
		Row1 /= det;
		Row2 /= det;
	}

	public Matrix3x32 GetInverse()
	{
		var copy = this;
		// Only a determinant of exactly zero skips inversion; the copy then comes back unchanged
		// instead of reaching the throw in ComputeInverse.
		if (copy.Determinant() != 0)
			copy.Invert();
		return copy;
	}

	public Matrix3x32 GetNormalized()
	{
		var copy = this;
		copy.Row0 = copy.Row0.evid();
		copy.Row1 = copy.Row1.evid();
		copy.Row2 = copy.Row2.evid();
		return copy;
	}

	public Matrix3x32 GetDiagonalMatrix()
	{
		var copy = this;
		copy.Row0 = new Vector33(copy.Row0.evia(), 0, 0);
		copy.Row1 = new Vector33(0, copy.Row1.evia(), 0);
		copy.Row2 = new Vector33(0, 0, copy.Row2.evia());
		return copy;
	}

	public Vector33 GetRowLengths()
	{
		return new Vector33(Row0.evia(), Row1.evia(), Row2.evia());
	}

	public Quaternion ToQuaternion(bool normalizeRows)
	{
		Vector33 row0 = Row0;
		Vector33 row1 = Row1;
		Vector33 row2 = Row2;
		// The rows are passed through evid only in the local copies; the stored rows are untouched
		// either way.
		if (normalizeRows)
		{
			row0 = row0.evid();
			row1 = row1.evid();
			row2 = row2.evid();
		}

		Quaternion q = default(Quaternion);
		double scale;
		// The branch is chosen on 0.25*(trace+1). When it is positive, its square root goes to
		// ceaz and the other three components use differences of mirrored off-diagonal entries;
		// e.g. the identity gives 0.25*4 = 1, scale 1, and zeros elsewhere.
		double trace = 0.25 * (row0[0] + row1[1] + row2[2] + 1d);

		if (trace > 0d)
		{
			scale = System.Math.Sqrt(trace);
			q.ceaz((float)scale);
			scale = 1d / (4d * scale);

			q.fjwf = (float)((row1[2] - row2[1]) * scale);
			q.fjwg = (float)((row2[0] - row0[2]) * scale);
			q.fjwh = (float)((row0[1] - row1[0]) * scale);
		}
		else if (row0[0] > row1[1] && row0[0] > row2[2])
		{
			// When the largest diagonal element picks the branch, the square root is taken of the
			// largest of the three sums 1+mii-mjj-mkk, because that sum grows by 2*(mii-mjj)
			// against each other one.
			scale = 2d * System.Math.Sqrt(1d + row0[0] - row1[1] - row2[2]);
			q.fjwf = (float)(0.25 * scale);
			scale = 1d / scale;

			q.ceaz((float)((row2[1] - row1[2]) * scale));
			q.fjwg = (float)((row1[0] + row0[1]) * scale);
			q.fjwh = (float)((row2[0] + row0[2]) * scale);
		}
		else if (row1[1] > row2[2])
		{
			scale = 2d * System.Math.Sqrt(1d + row1[1] - row0[0] - row2[2]);
			q.fjwg = (float)(0.25 * scale);
			scale = 1d / scale;

			q.ceaz((float)((row2[0] - row0[2]) * scale));
			q.fjwf = (float)((row1[0] + row0[1]) * scale);
			q.fjwh = (float)((row2[1] + row1[2]) * scale);
		}
		else
		{
			scale = 2d * System.Math.Sqrt(1d + row2[2] - row0[0] - row1[1]);
			q.fjwh = (float)(0.25 * scale);
			scale = 1d / scale;

			q.ceaz((float)((row1[0] - row0[1]) * scale));
			q.fjwf = (float)((row2[0] + row0[2]) * scale);
			q.fjwg = (float)((row2[1] + row1[2]) * scale);
		}

		q.cebi();
		return q;
	}

	public static void CreateFromAxisAngle(Vector33 axis, float angle, out Matrix3x32 result)
	{
		// axis is a by-value copy of a struct, so evie runs on that copy and the caller's vector
		// is not changed by it.
		axis.evie();
		var x = axis.evhq;
		var y = axis.evhr;
		var z = axis.evhs;
		// Using -angle makes the result match CreateRotationX, Y and Z; e.g. a unit axis (0,0,1)
		// at 90 degrees gives rows (0,1,0), (-1,0,0), (0,0,1), the same as CreateRotationZ.
		var cos = (float)System.Math.Cos(-angle);
		var sin = (float)System.Math.Sin(-angle);
		var t = 1.0f - cos;

		float tXX = t * x * x, tXY = t * x * y, tXZ = t * x * z;
		float tYY = t * y * y, tYZ = t * y * z, tZZ = t * z * z;

		float sinX = sin * x, sinY = sin * y, sinZ = sin * z;

		result.Row0.evhq = tXX + cos;
		result.Row0.evhr = tXY - sinZ;
		result.Row0.evhs = tXZ + sinY;
		result.Row1.evhq = tXY + sinZ;
		result.Row1.evhr = tYY + cos;
		result.Row1.evhs = tYZ - sinX;
		result.Row2.evhq = tXZ - sinY;
		result.Row2.evhr = tYZ + sinX;
		result.Row2.evhs = tZZ + cos;
	}

	public static Matrix3x32 CreateFromAxisAngle(Vector33 axis, float angle)
	{
		Matrix3x32 result;
		CreateFromAxisAngle(axis, angle, out result);
		return result;
	}

	public static void FromQuaternion(ref Quaternion q, out Matrix3x32 result)
	{
		Vector33 axis;
		float angle;
		// The quaternion is split into an axis and an angle by ceaw, so the matrix is rebuilt
		// through CreateFromAxisAngle rather than from the quaternion's components.
		q.ceaw(out axis, out angle);
		CreateFromAxisAngle(axis, angle, out result);
	}

	public static Matrix3x32 FromQuaternion(Quaternion q)
	{
		Matrix3x32 result;
		FromQuaternion(ref q, out result);
		return result;
	}

	public static void CreateRotationX(float angle, out Matrix3x32 result)
	{
		var cos = (float)System.Math.Cos(angle);
		var sin = (float)System.Math.Sin(angle);

		// Starts from Identity and overwrites only the y-z block; sin sits in Row1 column 2, the
		// same layout CreateFromAxisAngle gives for the x axis.
		result = Identity;
		result.Row1.evhr = cos;
		result.Row1.evhs = sin;
		result.Row2.evhr = -sin;
		result.Row2.evhs = cos;
	}

	public static Matrix3x32 CreateRotationX(float angle)
	{
		Matrix3x32 result;
		CreateRotationX(angle, out result);
		return result;
	}

	public static void CreateRotationY(float angle, out Matrix3x32 result)
	{
		var cos = (float)System.Math.Cos(angle);
		var sin = (float)System.Math.Sin(angle);

		result = Identity;
		result.Row0.evhq = cos;
		result.Row0.evhs = -sin;
		result.Row2.evhq = sin;
		result.Row2.evhs = cos;
	}

	public static Matrix3x32 CreateRotationY(float angle)
	{
		Matrix3x32 result;
		CreateRotationY(angle, out result);
		return result;
	}

	public static void CreateRotationZ(float angle, out Matrix3x32 result)
	{
		var cos = (float)System.Math.Cos(angle);
		var sin = (float)System.Math.Sin(angle);

		result = Identity;
		result.Row0.evhq = cos;
		result.Row0.evhr = sin;
		result.Row1.evhq = -sin;
		result.Row1.evhr = cos;
	}

	public static Matrix3x32 CreateRotationZ(float angle)
	{
		Matrix3x32 result;
		CreateRotationZ(angle, out result);
		return result;
	}

	public static Matrix3x32 CreateUniformScale(float scale)
	{
		Matrix3x32 result;
		CreateUniformScale(scale, out result);
		return result;
	}

	public static Matrix3x32 CreateDiagonal(Vector33 scale)
	{
		Matrix3x32 result;
		CreateDiagonal(ref scale, out result);
		return result;
	}

	public static Matrix3x32 CreateScale(float x, float y, float z)
	{
		Matrix3x32 result;
		CreateScale(x, y, z, out result);
		return result;
	}

	public static void CreateUniformScale(float scale, out Matrix3x32 result)
	{
		result = Identity;
		result.Row0.evhq = scale;
		result.Row1.evhr = scale;
		result.Row2.evhs = scale;
	}

	public static void CreateDiagonal(ref Vector33 scale, out Matrix3x32 result)
	{
		result = Identity;
		result.Row0.evhq = scale.evhq;
		result.Row1.evhr = scale.evhr;
		result.Row2.evhs = scale.evhs;
	}

	public static void CreateScale(float x, float y, float z, out Matrix3x32 result)
	{
		result = Identity;
		result.Row0.evhq = x;
		result.Row1.evhr = y;
		result.Row2.evhs = z;
	}

	public static Matrix3x32 Add(Matrix3x32 left, Matrix3x32 right)
	{
		Matrix3x32 result;
		Add(ref left, ref right, out result);
		return result;
	}

	public static void Add(ref Matrix3x32 left, ref Matrix3x32 right, out Matrix3x32 result)
	{
		Vector33.evib(ref left.Row0, ref right.Row0, out result.Row0);
		Vector33.evib(ref left.Row1, ref right.Row1, out result.Row1);
		Vector33.evib(ref left.Row2, ref right.Row2, out result.Row2);
	}

	public static Matrix3x32 Multiply(Matrix3x32 left, Matrix3x32 right)
	{
		Matrix3x32 result;
		Multiply(ref left, ref right, out result);
		return result;
	}

	public static void Multiply(ref Matrix3x32 left, ref Matrix3x32 right, out Matrix3x32 result)
	{
		// All nine entries of each input are copied into locals before any write, so result may be
		// the same variable as left or right.
		float lM11 = left.Row0.evhq, lM12 = left.Row0.evhr, lM13 = left.Row0.evhs;
		float lM21 = left.Row1.evhq, lM22 = left.Row1.evhr, lM23 = left.Row1.evhs;
		float lM31 = left.Row2.evhq, lM32 = left.Row2.evhr, lM33 = left.Row2.evhs;
		float rM11 = right.Row0.evhq, rM12 = right.Row0.evhr, rM13 = right.Row0.evhs;
		float rM21 = right.Row1.evhq, rM22 = right.Row1.evhr, rM23 = right.Row1.evhs;
		float rM31 = right.Row2.evhq, rM32 = right.Row2.evhr, rM33 = right.Row2.evhs;

		result.Row0.evhq = lM11 * rM11 + lM12 * rM21 + lM13 * rM31;
		result.Row0.evhr = lM11 * rM12 + lM12 * rM22 + lM13 * rM32;
		result.Row0.evhs = lM11 * rM13 + lM12 * rM23 + lM13 * rM33;
		result.Row1.evhq = lM21 * rM11 + lM22 * rM21 + lM23 * rM31;
		result.Row1.evhr = lM21 * rM12 + lM22 * rM22 + lM23 * rM32;
		result.Row1.evhs = lM21 * rM13 + lM22 * rM23 + lM23 * rM33;
		result.Row2.evhq = lM31 * rM11 + lM32 * rM21 + lM33 * rM31;
		result.Row2.evhr = lM31 * rM12 + lM32 * rM22 + lM33 * rM32;
		result.Row2.evhs = lM31 * rM13 + lM32 * rM23 + lM33 * rM33;
	}

	/// <summary>
	/// Gauss-Jordan inversion with full pivoting on a float[3,3] copy. pivotIdx marks each column
	/// as unused (-1) or used (0), and rowIdx and colIdx record each pivot's row and column so the
	/// swaps can be undone at the end.
	/// </summary>
	public static void ComputeInverse(ref Matrix3x32 matrix, out Matrix3x32 result)
	{
		float[,] mat = new float[3, 3]{
			{ matrix.Row0.evhq, matrix.Row0.evhr, matrix.Row0.evhs },
			{ matrix.Row1.evhq, matrix.Row1.evhr, matrix.Row1.evhs },
			{ matrix.Row2.evhq, matrix.Row2.evhr, matrix.Row2.evhs }};
		int[] colIdx = new int[3], rowIdx = new int[3]; int[] pivotIdx = new int[3] { -1, -1, -1 };
		int icol = 0; int irow = 0;
		float maxPivot;
		for (int i = 0; i < 3; i++)
		{
			// Searches every row not yet used as a pivot for the largest absolute value in an
			// unused column. A column whose counter is already above zero ends the routine with
			// result set to the input.
			maxPivot = 0.0f;
			for (int j = 0; j < 3; j++)
			{
				if (pivotIdx[j] != 0)
				{
					for (int k = 0; k < 3; k++)
					{
						if (pivotIdx[k] == -1)
						{
							float absVal = System.Math.Abs(mat[j, k]);
							if (absVal > maxPivot)
							{
								maxPivot = absVal;
								irow = j;
								icol = k;
							}
						}
						else if (pivotIdx[k] > 0)
						{
							result = matrix;
							return;
						}
					}
				}
			}
			// The increment marks the chosen column as used, so later passes skip it.
			++(pivotIdx[icol]);

			// Swapping the pivot row into row icol puts the pivot at mat[icol, icol].
			if (irow != icol)
			{
				for (int l = 0; l < 3; l++)
				{
					var spare = mat[irow, l];
					mat[irow, l] = mat[icol, l];
					mat[icol, l] = spare;
				}
			}

			rowIdx[i] = irow;
			colIdx[i] = icol;

			float piv = mat[icol, icol];
			if (piv == 0.0f)
				throw new InvalidOperationException(StringTable2.Lookup(-2076885375));

			float pivinv = 1.0f / piv;
			// Setting the pivot cell to 1 before scaling the row leaves 1/piv there, so the
			// inverse builds up in the same array without a separate identity matrix.
			mat[icol, icol] = 1.0f;
			for (int l = 0; l < 3; l++)
				mat[icol, l] *= pivinv;

			for (int ll = 0; ll < 3; ll++)
			{
				if (icol != ll)
				{
					// Each other row subtracts a multiple of the pivot row. Its icol cell is
					// zeroed first, so after the subtraction that cell holds -dum/piv, the
					// matching entry of the inverse.
					float dum = mat[ll, icol];
					mat[ll, icol] = 0.0f;
					for (int l = 0; l < 3; l++)
						mat[ll, l] -= mat[icol, l] * dum;
				}
			}
		}

		// The row swaps made during elimination become column swaps of the result, undone in
		// reverse pivot order.
		for (int l = 2; l >= 0; l--)
		{
			int rowl = rowIdx[l], coll = colIdx[l];
			for (int k = 0; k < 3; k++)
			{
				float swap = mat[k, rowl];
				mat[k, rowl] = mat[k, coll];
				mat[k, coll] = swap;
			}
		}

		result.Row0.evhq = mat[0, 0]; result.Row0.evhr = mat[0, 1]; result.Row0.evhs = mat[0, 2];
		result.Row1.evhq = mat[1, 0]; result.Row1.evhr = mat[1, 1]; result.Row1.evhs = mat[1, 2];
		result.Row2.evhq = mat[2, 0]; result.Row2.evhr = mat[2, 1]; result.Row2.evhs = mat[2, 2];
	}

	public static Matrix3x32 Inverse(Matrix3x32 mat)
	{
		Matrix3x32 result;
		ComputeInverse(ref mat, out result);
		return result;
	}

	public static Matrix3x32 Transpose(Matrix3x32 mat)
	{
		return new Matrix3x32(mat.GetColumnX(), mat.GetColumnY(), mat.GetColumnZ());
	}

	/// <summary>
	/// Reads and writes interleave here, so mat and result must be different variables; Transpose
	/// builds a new value instead.
	/// </summary>
	public static void TransposeInto(ref Matrix3x32 mat, out Matrix3x32 result)
	{
		result.Row0.evhq = mat.Row0.evhq;
		result.Row0.evhr = mat.Row1.evhq;
		result.Row0.evhs = mat.Row2.evhq;
		result.Row1.evhq = mat.Row0.evhr;
		result.Row1.evhr = mat.Row1.evhr;
		result.Row1.evhs = mat.Row2.evhr;
		result.Row2.evhq = mat.Row0.evhs;
		result.Row2.evhr = mat.Row1.evhs;
		result.Row2.evhs = mat.Row2.evhs;
	}

	public static Matrix3x32 operator *(Matrix3x32 left, Matrix3x32 right)
	{
		return Multiply(left, right);
	}

	public static bool operator ==(Matrix3x32 left, Matrix3x32 right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(Matrix3x32 left, Matrix3x32 right)
	{
		return !left.Equals(right);
	}

	public override string ToString()
	{
		return string.Format(StringTable2.Lookup(-2077894062), Row0, Row1, Row2);
	}

	/// <summary>
	/// Multiplying by 397 and then XOR-ing combines the three row hashes in order, so swapping rows
	/// usually changes the hash.
	/// </summary>
	public override int GetHashCode()
	{
		int hashCode = Row0.GetHashCode();
		hashCode = hashCode * 397 ^ Row1.GetHashCode();
		hashCode = hashCode * 397 ^ Row2.GetHashCode();
		return hashCode;
	}

	public override bool Equals(object obj)
	{
		// null or any boxed value of another type returns false before the unboxing cast.
		if (!(obj is Matrix3x32))
			return false;

		return Equals((Matrix3x32)obj);
	}

	public bool Equals(Matrix3x32 other)
	{
		return
			Row0 == other.Row0 && Row1 == other.Row1 && Row2 == other.Row2;
	}
}
