/*
 * Implements a 2x2 matrix of doubles stored as two column vectors, where M21 is the Y of the first
 * column and M12 the X of the second. Most static operations come in pairs: a Fill or Into method
 * that writes an out result from ref inputs, and a value-returning wrapper that passes its
 * by-value copies to it by ref. The operators call those wrappers in turn. The instance Transpose
 * and Invert replace the matrix in place through the same static methods, and equality and hashing
 * are built from the two columns.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// The fields are public and mutable, so the row, diagonal and element setters change the struct
/// only when they are called on a variable, not on a copy.
/// </summary>
internal struct Matrix2x2 : System.IEquatable<Matrix2x2>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Vector2 FirstColumn;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Vector2 SecondColumn;

	/// <summary>
	/// Identity holds the unit vectors as its columns. Both statics are readonly, so a mutating
	/// call made directly on them works on a copy.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly Matrix2x2 Identity = new Matrix2x2(Vector2.UnitX, Vector2.UnitY);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly Matrix2x2 Zero = new Matrix2x2(Vector2.Zero, Vector2.Zero);

	public Matrix2x2(Vector2 firstColumn, Vector2 secondColumn)
	{
		FirstColumn = firstColumn;
		SecondColumn = secondColumn;
	}

	/// <summary>
	/// Arguments go column by column: (1, 2, 3, 4) gives FirstColumn (1, 2) and SecondColumn (3,
	/// 4).
	/// </summary>
	public Matrix2x2(double m11, double m21, double m12, double m22)
	{
		FirstColumn = new Vector2(m11, m21);
		SecondColumn = new Vector2(m12, m22);
	}

	/// <summary>
	/// Example: FirstColumn (1, 2) and SecondColumn (3, 4) give 1*4 - 2*3 = -2.
	/// </summary>
	public double Determinant()
	{
		double m11 = FirstColumn.X;
		double m21 = FirstColumn.Y;
		double m12 = SecondColumn.X;
		double m22 = SecondColumn.Y;
		return m11 * m22 - m21 * m12;
	}

	/// <summary>
	/// A row gathers the same component from both columns, so for FirstColumn (1, 2) and
	/// SecondColumn (3, 4) the first row is (1, 3).
	/// </summary>
	public Vector2 FirstRow()
	{
		return new Vector2(FirstColumn.X, SecondColumn.X);
	}

	/// <summary>
	/// Writes row.X into the first column and row.Y into the second; the other row stays unchanged.
	/// </summary>
	public void SetFirstRow(Vector2 row)
	{
		FirstColumn.X = row.X;
		SecondColumn.X = row.Y;
	}

	public Vector2 SecondRow()
	{
		return new Vector2(FirstColumn.Y, SecondColumn.Y);
	}

	public void SetSecondRow(Vector2 row)
	{
		FirstColumn.Y = row.X;
		SecondColumn.Y = row.Y;
	}

	public double M11()
	{
		return FirstColumn.X;
	}

	public void SetM11(double value)
	{
		FirstColumn.X = value;
	}

	public double M21()
	{
		return FirstColumn.Y;
	}

	public void SetM21(double value)
	{
		FirstColumn.Y = value;
	}

	public double M12()
	{
		return SecondColumn.X;
	}

	public void SetM12(double value)
	{
		SecondColumn.X = value;
	}

	public double M22()
	{
		return SecondColumn.Y;
	}

	public void SetM22(double value)
	{
		SecondColumn.Y = value;
	}

	/// <summary>
	/// Diagonal reads M11 and M22; SetDiagonal writes only those two and keeps the off-diagonal
	/// entries.
	/// </summary>
	public Vector2 Diagonal()
	{
		return new Vector2(FirstColumn.X, SecondColumn.Y);
	}

	public void SetDiagonal(Vector2 diagonal)
	{
		FirstColumn.X = diagonal.X;
		SecondColumn.Y = diagonal.Y;
	}

	/// <summary>
	/// Sum of the diagonal entries, M11 + M22.
	/// </summary>
	public double Trace()
	{
		return FirstColumn.X + SecondColumn.Y;
	}

	/// <summary>
	/// The first index picks the column, 0 or 1, and the second is handed to that column vector's
	/// own indexer. Any other column throws IndexOutOfRangeException with both indices in the
	/// message.
	/// </summary>
	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public double this[int column, int index]
	{
		get
		{
			if (column == 0)
			{
				return FirstColumn[index];
			}
			if (column == 1)
			{
				return SecondColumn[index];
			}
			throw new System.IndexOutOfRangeException(StringTable.GetString(1246032042) + column + StringTable.GetString(1247083913) + index + StringTable.GetString(1247083896));
		}
		set
		{
			if (column == 0)
			{
				FirstColumn[index] = value;
			}
			else
			{
				if (column != 1)
				{
					throw new System.IndexOutOfRangeException(StringTable.GetString(1246032006) + column + StringTable.GetString(1247083913) + index + StringTable.GetString(1247083896));
				}
				SecondColumn[index] = value;
			}
		}
	}

	/// <summary>
	/// Replaces this value with its transpose. Invert works the same way with the inverse and
	/// throws like InverseInto when the determinant is zero.
	/// </summary>
	public void Transpose()
	{
		this = Transpose(this);
	}

	public void Invert()
	{
		this = Inverse(this);
	}

	/// <summary>
	/// The angle goes straight to Math.Cos and Math.Sin, so it is in radians; FirstColumn becomes
	/// (cos, sin) and SecondColumn (-sin, cos). Every field of the out result is written, as C#
	/// requires before an out struct is returned.
	/// </summary>
	public static void FillRotation(double angle, out Matrix2x2 result)
	{
		double cos = System.Math.Cos(angle);
		double sin = System.Math.Sin(angle);
		result.FirstColumn.X = cos;
		result.FirstColumn.Y = sin;
		result.SecondColumn.X = -sin;
		result.SecondColumn.Y = cos;
	}

	public static Matrix2x2 Rotation(double angle)
	{
		FillRotation(angle, out var result);
		return result;
	}

	/// <summary>
	/// Puts the same factor on both diagonal entries and zero elsewhere, so Scale(2) gives
	/// FirstColumn (2, 0) and SecondColumn (0, 2).
	/// </summary>
	public static void FillScale(double scale, out Matrix2x2 result)
	{
		result.FirstColumn.X = scale;
		result.FirstColumn.Y = 0.0;
		result.SecondColumn.X = 0.0;
		result.SecondColumn.Y = scale;
	}

	public static Matrix2x2 Scale(double scale)
	{
		FillScale(scale, out var result);
		return result;
	}

	/// <summary>
	/// FillDiagonal and FillDiagonalValues build the same kind of matrix, one from a vector and one
	/// from two numbers, and zero the off-diagonal entries.
	/// </summary>
	public static void FillDiagonal(Vector2 diagonal, out Matrix2x2 result)
	{
		result.FirstColumn.X = diagonal.X;
		result.FirstColumn.Y = 0.0;
		result.SecondColumn.X = 0.0;
		result.SecondColumn.Y = diagonal.Y;
	}

	public static Matrix2x2 FromDiagonal(Vector2 diagonal)
	{
		FillDiagonal(diagonal, out var result);
		return result;
	}

	public static void FillDiagonalValues(double m11, double m22, out Matrix2x2 result)
	{
		result.FirstColumn.X = m11;
		result.FirstColumn.Y = 0.0;
		result.SecondColumn.X = 0.0;
		result.SecondColumn.Y = m22;
	}

	public static Matrix2x2 CreateDiagonal(double m11, double m22)
	{
		FillDiagonalValues(m11, m22, out var result);
		return result;
	}

	/// <summary>
	/// Multiplies each of the four entries by the factor. Both operator * overloads that take a
	/// double come here, so the order of the operands does not matter.
	/// </summary>
	public static void MultiplyInto(ref Matrix2x2 matrix, double factor, out Matrix2x2 result)
	{
		result.FirstColumn.X = matrix.FirstColumn.X * factor;
		result.FirstColumn.Y = matrix.FirstColumn.Y * factor;
		result.SecondColumn.X = matrix.SecondColumn.X * factor;
		result.SecondColumn.Y = matrix.SecondColumn.Y * factor;
	}

	public static Matrix2x2 Multiply(Matrix2x2 matrix, double factor)
	{
		MultiplyInto(ref matrix, factor, out var result);
		return result;
	}

	/// <summary>
	/// All eight inputs are read into locals before any write, so the same variable can be passed
	/// as an input and as the result and the original values are still used. Each result entry
	/// combines one stored vector of left with the X or Y parts of right's columns: FirstColumn (1,
	/// 2), SecondColumn (3, 4) times FirstColumn (5, 6), SecondColumn (7, 8) gives FirstColumn (19,
	/// 22) and SecondColumn (43, 50).
	/// </summary>
	public static void MultiplyMatricesInto(ref Matrix2x2 left, ref Matrix2x2 right, out Matrix2x2 result)
	{
		double a11 = left.FirstColumn.X;
		double a21 = left.FirstColumn.Y;
		double a12 = left.SecondColumn.X;
		double a22 = left.SecondColumn.Y;
		double b11 = right.FirstColumn.X;
		double b21 = right.FirstColumn.Y;
		double b12 = right.SecondColumn.X;
		double b22 = right.SecondColumn.Y;
		result.FirstColumn.X = a11 * b11 + a21 * b12;
		result.FirstColumn.Y = a11 * b21 + a21 * b22;
		result.SecondColumn.X = a12 * b11 + a22 * b12;
		result.SecondColumn.Y = a12 * b21 + a22 * b22;
	}

	public static Matrix2x2 Multiply(Matrix2x2 left, Matrix2x2 right)
	{
		MultiplyMatricesInto(ref left, ref right, out var result);
		return result;
	}

	/// <summary>
	/// Left's first column weights right's two rows to form result Row0, and its second column
	/// forms Row1; for example, a first column of (1, 0) copies right.Row0 into result Row0.
	/// </summary>
	public static void MultiplyInto(ref Matrix2x2 left, ref Matrix2x3 right, out Matrix2x3 result)
	{
		double a11 = left.FirstColumn.X;
		double a21 = left.FirstColumn.Y;
		double a12 = left.SecondColumn.X;
		double a22 = left.SecondColumn.Y;
		double r0x = right.Row0.X;
		double r0y = right.Row0.Y;
		double r0z = right.Row0.Z;
		double r1x = right.Row1.X;
		double r1y = right.Row1.Y;
		double r1z = right.Row1.Z;
		result.Row0.X = a11 * r0x + a21 * r1x;
		result.Row0.Y = a11 * r0y + a21 * r1y;
		result.Row0.Z = a11 * r0z + a21 * r1z;
		result.Row1.X = a12 * r0x + a22 * r1x;
		result.Row1.Y = a12 * r0y + a22 * r1y;
		result.Row1.Z = a12 * r0z + a22 * r1z;
	}

	public static Matrix2x3 Multiply(Matrix2x2 left, Matrix2x3 right)
	{
		MultiplyInto(ref left, ref right, out var result);
		return result;
	}

	/// <summary>
	/// Same scheme as the Matrix2x3 product, extended to the W component.
	/// </summary>
	public static void MultiplyInto(ref Matrix2x2 left, ref Matrix2x4 right, out Matrix2x4 result)
	{
		double a11 = left.FirstColumn.X;
		double a21 = left.FirstColumn.Y;
		double a12 = left.SecondColumn.X;
		double a22 = left.SecondColumn.Y;
		double r0x = right.Row0.X;
		double r0y = right.Row0.Y;
		double r0z = right.Row0.Z;
		double r0w = right.Row0.W;
		double r1x = right.Row1.X;
		double r1y = right.Row1.Y;
		double r1z = right.Row1.Z;
		double r1w = right.Row1.W;
		result.Row0.X = a11 * r0x + a21 * r1x;
		result.Row0.Y = a11 * r0y + a21 * r1y;
		result.Row0.Z = a11 * r0z + a21 * r1z;
		result.Row0.W = a11 * r0w + a21 * r1w;
		result.Row1.X = a12 * r0x + a22 * r1x;
		result.Row1.Y = a12 * r0y + a22 * r1y;
		result.Row1.Z = a12 * r0z + a22 * r1z;
		result.Row1.W = a12 * r0w + a22 * r1w;
	}

	public static Matrix2x4 Multiply(Matrix2x2 left, Matrix2x4 right)
	{
		MultiplyInto(ref left, ref right, out var result);
		return result;
	}

	/// <summary>
	/// Adds entry by entry; SubtractInto below does the same with differences.
	/// </summary>
	public static void AddInto(ref Matrix2x2 left, ref Matrix2x2 right, out Matrix2x2 result)
	{
		result.FirstColumn.X = left.FirstColumn.X + right.FirstColumn.X;
		result.FirstColumn.Y = left.FirstColumn.Y + right.FirstColumn.Y;
		result.SecondColumn.X = left.SecondColumn.X + right.SecondColumn.X;
		result.SecondColumn.Y = left.SecondColumn.Y + right.SecondColumn.Y;
	}

	public static Matrix2x2 Add(Matrix2x2 left, Matrix2x2 right)
	{
		AddInto(ref left, ref right, out var result);
		return result;
	}

	public static void SubtractInto(ref Matrix2x2 left, ref Matrix2x2 right, out Matrix2x2 result)
	{
		result.FirstColumn.X = left.FirstColumn.X - right.FirstColumn.X;
		result.FirstColumn.Y = left.FirstColumn.Y - right.FirstColumn.Y;
		result.SecondColumn.X = left.SecondColumn.X - right.SecondColumn.X;
		result.SecondColumn.Y = left.SecondColumn.Y - right.SecondColumn.Y;
	}

	public static Matrix2x2 Subtract(Matrix2x2 left, Matrix2x2 right)
	{
		SubtractInto(ref left, ref right, out var result);
		return result;
	}

	/// <summary>
	/// Only an exactly zero determinant throws InvalidOperationException; a tiny nonzero one passes
	/// and gives very large entries. Example: FirstColumn (2, 0) and SecondColumn (0, 4) have
	/// determinant 8 and invert to FirstColumn (0.5, 0) and SecondColumn (0, 0.25).
	/// </summary>
	public static void InverseInto(ref Matrix2x2 matrix, out Matrix2x2 result)
	{
		double determinant = matrix.Determinant();
		if (determinant == 0.0)
		{
			throw new System.InvalidOperationException(StringTable.GetString(1247024068));
		}
		double inverseDeterminant = 1.0 / determinant;
		result.FirstColumn.X = matrix.SecondColumn.Y * inverseDeterminant;
		result.FirstColumn.Y = -matrix.FirstColumn.Y * inverseDeterminant;
		result.SecondColumn.X = -matrix.SecondColumn.X * inverseDeterminant;
		result.SecondColumn.Y = matrix.FirstColumn.X * inverseDeterminant;
	}

	public static Matrix2x2 Inverse(Matrix2x2 matrix)
	{
		InverseInto(ref matrix, out var result);
		return result;
	}

	/// <summary>
	/// Swaps the off-diagonal entries M21 and M12 and keeps the diagonal.
	/// </summary>
	public static void TransposeInto(ref Matrix2x2 matrix, out Matrix2x2 result)
	{
		result.FirstColumn.X = matrix.FirstColumn.X;
		result.FirstColumn.Y = matrix.SecondColumn.X;
		result.SecondColumn.X = matrix.FirstColumn.Y;
		result.SecondColumn.Y = matrix.SecondColumn.Y;
	}

	public static Matrix2x2 Transpose(Matrix2x2 matrix)
	{
		TransposeInto(ref matrix, out var result);
		return result;
	}

	public static Matrix2x2 operator *(double factor, Matrix2x2 matrix)
	{
		return Multiply(matrix, factor);
	}

	public static Matrix2x2 operator *(Matrix2x2 matrix, double factor)
	{
		return Multiply(matrix, factor);
	}

	public static Matrix2x2 operator *(Matrix2x2 left, Matrix2x2 right)
	{
		return Multiply(left, right);
	}

	public static Matrix2x3 operator *(Matrix2x2 left, Matrix2x3 right)
	{
		return Multiply(left, right);
	}

	public static Matrix2x4 operator *(Matrix2x2 left, Matrix2x4 right)
	{
		return Multiply(left, right);
	}

	public static Matrix2x2 operator +(Matrix2x2 left, Matrix2x2 right)
	{
		return Add(left, right);
	}

	public static Matrix2x2 operator -(Matrix2x2 left, Matrix2x2 right)
	{
		return Subtract(left, right);
	}

	public static bool operator ==(Matrix2x2 left, Matrix2x2 right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(Matrix2x2 left, Matrix2x2 right)
	{
		return !left.Equals(right);
	}

	public override string ToString()
	{
		return string.Format(StringTable.GetString(1246031965), FirstColumn, SecondColumn);
	}

	/// <summary>
	/// Since * binds tighter than ^, the first column's hash is multiplied by 397 before the XOR,
	/// so swapping the two columns usually changes the hash.
	/// </summary>
	public override int GetHashCode()
	{
		return FirstColumn.GetHashCode() * 397 ^ SecondColumn.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		if (!(obj is Matrix2x2))
		{
			return false;
		}
		return Equals((Matrix2x2)obj);
	}

	/// <summary>
	/// Compares the columns with Vector2's ==, checking the second column only when the first
	/// matches.
	/// </summary>
	public bool Equals(Matrix2x2 other)
	{
		if (FirstColumn == other.FirstColumn)
		{
			return SecondColumn == other.SecondColumn;
		}
		return false;
	}
}
