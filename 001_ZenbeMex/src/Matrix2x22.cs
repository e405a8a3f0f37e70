using System;
using System.Diagnostics;

/// <summary>
/// Represents a matrix 2x2. Provides basic matrix operations.
/// </summary>
internal struct Matrix2x22 : IEquatable<Matrix2x22>
{
	/// <summary>
	/// Construct arbitrary matrix 2x2.
	/// </summary>
	/// <param name="vx">First row.</param>
	/// <param name="vy">Second row.</param>
	public Matrix2x22(Point2D vx, Point2D vy)
	{
		// Rows are stored as two Point2D values; component bebu is column 0 and bebv is column 1,
		// so M12 is FirstRow.bebv.
		this.FirstRow = vx;
		this.SecondRow = vy;
	}

	/// <summary>
	/// Constructs an arbitrary matrix 2x2.
	/// </summary>
	public Matrix2x22(double c0, double c1, double c2, double c3)
	{
		this.FirstRow = new Point2D(c0, c1);
		this.SecondRow = new Point2D(c2, c3);
	}

	/// <summary>
	/// Hidden from the debugger view so the watch window does not recurse into these static
	/// instances of the struct itself.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly Matrix2x22 Identity = new Matrix2x22(Point2D.bebw, Point2D.bebx);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly Matrix2x22 Zero = new Matrix2x22(Point2D.beby, Point2D.beby);

	/// <summary>
	/// Gets the determinant of this matrix.
	/// </summary>
	public double Determinant()
	{
		// Copied into locals so the formula reads as the usual ad - bc, e.g. [[2,1],[4,3]] gives
		// 2*3 - 1*4 = 2.
		double m00 = this.FirstRow.bebu, m01 = this.FirstRow.bebv;
		double m10 = this.SecondRow.bebu, m11 = this.SecondRow.bebv;

		return m00 * m11 - m01 * m10;
	}

	/// <summary>
	/// Gets the first column of this matrix.
	/// </summary>
	public Point2D GetFirstColumn()
	{
		return new Point2D(this.FirstRow.bebu, this.SecondRow.bebu);
	}

	/// <summary>
	/// Sets the first column of this matrix.
	/// </summary>
	public void SetFirstColumn(Point2D value)
	{
		// Writes straight into the row fields; this works only because FirstRow and SecondRow are
		// fields, not properties returning copies.
		this.FirstRow.bebu = value.bebu;
		this.SecondRow.bebu = value.bebv;
	}

	/// <summary>
	/// Gets the second column of this matrix.
	/// </summary>
	public Point2D GetSecondColumn()
	{
		return new Point2D(this.FirstRow.bebv, this.SecondRow.bebv);
	}

	/// <summary>
	/// Sets the second column of this matrix.
	/// </summary>
	public void SetSecondColumn(Point2D value)
	{
		this.FirstRow.bebv = value.bebu;
		this.SecondRow.bebv = value.bebv;
	}

	/// <summary>
	/// Gets element M11 of the Matrix.
	/// </summary>
	public double GetM11()
	{
		return this.FirstRow.bebu;
	}

	/// <summary>
	/// Sets element M11 of the Matrix.
	/// </summary>
	public void SetM11(double value)
	{
		this.FirstRow.bebu = value;
	}

	/// <summary>
	/// Gets element M12 of the Matrix.
	/// </summary>
	public double GetM12()
	{
		return this.FirstRow.bebv;
	}

	/// <summary>
	/// Sets element M12 of the Matrix.
	/// </summary>
	public void SetM12(double value)
	{
		this.FirstRow.bebv = value;
	}
	/// <summary>
	/// Gets element M21 of the Matrix.
	/// </summary>
	public double GetM21()
	{
		return this.SecondRow.bebu;
	}

	/// <summary>
	/// Sets element M21 of the Matrix.
	/// </summary>
	public void SetM21(double value)
	{
		this.SecondRow.bebu = value;
	}

	/// <summary>
	/// Gets element M22 of the Matrix.
	/// </summary>
	public double GetM22()
	{
		return this.SecondRow.bebv;
	}

	/// <summary>
	/// Sets element M22 of the Matrix.
	/// </summary>
	public void SetM22(double value)
	{
		this.SecondRow.bebv = value;
	}

	/// <summary>
	/// Returns the diagonal of this matrix.
	/// </summary>
	public Point2D GetDiagonal()
	{
		return new Point2D(this.FirstRow.bebu, this.SecondRow.bebv);
	}

	/// <summary>
	/// Sets the diagonal of this matrix.
	/// </summary>
	public void SetDiagonal(Point2D d)
	{
		this.FirstRow.bebu = d.bebu;
		this.SecondRow.bebv = d.bebv;
	}

	/// <summary>
	/// Returns the trace of this matrix, that is the sum of the diagonal elements.
	/// </summary>
	public double Trace()
	{
		return this.FirstRow.bebu + this.SecondRow.bebv;
	}

	/// <summary>
	/// Gets or sets the element at the specified index.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public double this[int r, int c]
	{
		get
		{
			// Only rows 0 and 1 exist; the column index is passed on to the row's own indexer,
			// which does its own range check.
			switch (r)
			{
				case 0: return this.FirstRow[c];
				case 1: return this.SecondRow[c];
			}

			throw new IndexOutOfRangeException(StringTable2.Lookup(-2077893635) + r + StringTable2.Lookup(-2076844183) + c + StringTable2.Lookup(-2076844136));
		}

		set
		{
			switch (r)
			{
				case 0: this.FirstRow[c] = value; break;
				case 1: this.SecondRow[c] = value; break;
				default: throw new IndexOutOfRangeException(StringTable2.Lookup(-2077894135) + r + StringTable2.Lookup(-2076844183) + c + StringTable2.Lookup(-2076844136));
			}
		}
	}
	/// <summary>
	/// Transposes this instance.
	/// </summary>
	public void TransposeInPlace()
	{
		// Assigning to this replaces the whole struct value, so callers holding a copy of the
		// matrix are not affected.
		this = Transpose(this);
	}

	/// <summary>
	/// Inverts this instance.
	/// </summary>
	public void InvertInPlace()
	{
		this = Invert(this);
	}
	#region CreateRotation

	/// <summary>
	/// Builds a rotation matrix for a rotation around the z-axis.
	/// </summary>
	public static void FillRotation(double angle, out Matrix2x22 res)
	{
		// The angle is taken in radians, as Math.Cos and Math.Sin expect.
		var cos = (double)Math.Cos(angle);
		var sin = (double)Math.Sin(angle);

		// Sine is in the first row and minus sine in the second, so a row vector multiplied on the
		// left rotates by the angle; for 90 degrees the first row becomes (0, 1).
		res.FirstRow.bebu = cos;
		res.FirstRow.bebv = sin;
		res.SecondRow.bebu = -sin;
		res.SecondRow.bebv = cos;
	}

	/// <summary>
	/// Builds a rotation matrix for a rotation around the z-axis.
	/// </summary>
	public static Matrix2x22 CreateRotation(double angle)
	{
		FillRotation(angle, out Matrix2x22 result);
		return result;
	}
	#endregion CreateRotation

	#region CreateScale

	/// <summary>
	/// Build a scaling matrix along the X and Y axis.
	/// </summary>
	public static void FillScale(double scale, out Matrix2x22 res)
	{
		res.FirstRow.bebu = scale;
		res.FirstRow.bebv = 0;
		res.SecondRow.bebu = 0;
		res.SecondRow.bebv = scale;
	}

	/// <summary>
	/// Build a scaling matrix along the X and Y axis.
	/// </summary>
	public static Matrix2x22 CreateScale(double scale)
	{
		FillScale(scale, out var result);
		return result;
	}

	/// <summary>
	/// Build a scaling matrix from a vector.
	/// </summary>
	public static void FillDiagonal(Point2D scale, out Matrix2x22 res)
	{
		res.FirstRow.bebu = scale.bebu;
		res.FirstRow.bebv = 0;
		res.SecondRow.bebu = 0;
		res.SecondRow.bebv = scale.bebv;
	}

	/// <summary>
	/// Build a scaling matrix from a vector.
	/// </summary>
	public static Matrix2x22 CreateDiagonal(Point2D scale)
	{
		FillDiagonal(scale, out var result);
		return result;
	}

	/// <summary>
	/// Build a scaling matrix.
	/// </summary>
	public static void FillDiagonal(double x, double y, out Matrix2x22 result)
	{
		result.FirstRow.bebu = x;
		result.FirstRow.bebv = 0;
		result.SecondRow.bebu = 0;
		result.SecondRow.bebv = y;
	}

	/// <summary>
	/// Build a scaling matrix.
	/// </summary>
	public static Matrix2x22 CreateDiagonal(double x, double y)
	{
		FillDiagonal(x, y, out var result);
		return result;
	}
	#endregion CreateScale

	#region Scale Functions

	/// <summary>Scale a matrix</summary>
	public static void ScaleInto(ref Matrix2x22 left, double right, out Matrix2x22 result)
	{
		// Every element is multiplied, so scaling by 0 gives Zero and scaling by -1 negates the
		// matrix.
		result.FirstRow.bebu = left.FirstRow.bebu * right;
		result.FirstRow.bebv = left.FirstRow.bebv * right;
		result.SecondRow.bebu = left.SecondRow.bebu * right;
		result.SecondRow.bebv = left.SecondRow.bebv * right;
	}

	/// <summary>Scale a matrix</summary>
	public static Matrix2x22 Scale(Matrix2x22 left, double right)
	{
		ScaleInto(ref left, right, out var result);
		return result;
	}
	#endregion

	#region Mult Functions
	/// <summary>Multiplies two instances.</summary>
	public static void MultiplyInto(ref Matrix2x22 left, ref Matrix2x22 right, out Matrix2x22 result)
	{
		// All inputs are read into locals before any result field is written, which keeps the
		// result correct when result aliases left or right.
		double lM11 = left.FirstRow.bebu, lM12 = left.FirstRow.bebv;
		double lM21 = left.SecondRow.bebu, lM22 = left.SecondRow.bebv;
		double rM11 = right.FirstRow.bebu, rM12 = right.FirstRow.bebv;
		double rM21 = right.SecondRow.bebu, rM22 = right.SecondRow.bebv;

		// Standard row-by-column product; e.g. [[1,2],[3,4]] * [[5,6],[7,8]] has first row
		// (1*5+2*7, 1*6+2*8) = (19, 22).
		result.FirstRow.bebu = (lM11 * rM11) + (lM12 * rM21);
		result.FirstRow.bebv = (lM11 * rM12) + (lM12 * rM22);
		result.SecondRow.bebu = (lM21 * rM11) + (lM22 * rM21);
		result.SecondRow.bebv = (lM21 * rM12) + (lM22 * rM22);
	}

	/// <summary>Multiplies two instances.</summary>
	public static Matrix2x22 Multiply(Matrix2x22 left, Matrix2x22 right)
	{
		MultiplyInto(ref left, ref right, out var result);
		return result;
	}

	/// <summary>Multiplies two instances.</summary>
	public static void MultiplyInto(ref Matrix2x22 lhs, ref Matrix2x3 rhs, out Matrix2x3 result)
	{
		// The 2x3 right operand keeps its third column, so each result row gains a third value
		// built from the same two left-row weights.
		double lM11 = lhs.FirstRow.bebu, lM12 = lhs.FirstRow.bebv;
		double lM21 = lhs.SecondRow.bebu, lM22 = lhs.SecondRow.bebv;
		double rM11 = rhs.FirstRow.aaxa, rM12 = rhs.FirstRow.aaxb, rM13 = rhs.FirstRow.aaxc;
		double rM21 = rhs.SecondRow.aaxa, rM22 = rhs.SecondRow.aaxb, rM23 = rhs.SecondRow.aaxc;

		result.FirstRow.aaxa = (lM11 * rM11) + (lM12 * rM21);
		result.FirstRow.aaxb = (lM11 * rM12) + (lM12 * rM22);
		result.FirstRow.aaxc = (lM11 * rM13) + (lM12 * rM23);
		result.SecondRow.aaxa = (lM21 * rM11) + (lM22 * rM21);
		result.SecondRow.aaxb = (lM21 * rM12) + (lM22 * rM22);
		result.SecondRow.aaxc = (lM21 * rM13) + (lM22 * rM23);
	}

	/// <summary>Multiplies two instances.</summary>
	public static Matrix2x3 Multiply(Matrix2x22 lhs, Matrix2x3 rhs)
	{
		MultiplyInto(ref lhs, ref rhs, out Matrix2x3 r);
		return r;
	}

	/// <summary>Multiplies two instances.</summary>
	public static void MultiplyInto(ref Matrix2x22 lhs, ref Matrix4Pair rhs, out Matrix4Pair result)
	{
		// Same row-by-column rule as the 2x3 case, extended to four columns of the right operand.
		double lM11 = lhs.FirstRow.bebu, lM12 = lhs.FirstRow.bebv;
		double lM21 = lhs.SecondRow.bebu, lM22 = lhs.SecondRow.bebv;
		double rM11 = rhs.FirstRow.clnt, rM12 = rhs.FirstRow.clnu, rM13 = rhs.FirstRow.clnv, rM14 = rhs.FirstRow.clnw;
		double rM21 = rhs.SecondRow.clnt, rM22 = rhs.SecondRow.clnu, rM23 = rhs.SecondRow.clnv, rM24 = rhs.SecondRow.clnw;

		result.FirstRow.clnt = (lM11 * rM11) + (lM12 * rM21);
		result.FirstRow.clnu = (lM11 * rM12) + (lM12 * rM22);
		result.FirstRow.clnv = (lM11 * rM13) + (lM12 * rM23);
		result.FirstRow.clnw = (lM11 * rM14) + (lM12 * rM24);
		result.SecondRow.clnt = (lM21 * rM11) + (lM22 * rM21);
		result.SecondRow.clnu = (lM21 * rM12) + (lM22 * rM22);
		result.SecondRow.clnv = (lM21 * rM13) + (lM22 * rM23);
		result.SecondRow.clnw = (lM21 * rM14) + (lM22 * rM24);
	}

	/// <summary>Multiplies two instances.</summary>
	public static Matrix4Pair Multiply(Matrix2x22 lhs, Matrix4Pair rhs)
	{
		MultiplyInto(ref lhs, ref rhs, out Matrix4Pair r);
		return r;
	}
	#endregion

	#region Add Functions

	/// <summary>Adds two instances.</summary>
	public static void AddInto(ref Matrix2x22 left, ref Matrix2x22 right, out Matrix2x22 result)
	{
		result.FirstRow.bebu = left.FirstRow.bebu + right.FirstRow.bebu;
		result.FirstRow.bebv = left.FirstRow.bebv + right.FirstRow.bebv;
		result.SecondRow.bebu = left.SecondRow.bebu + right.SecondRow.bebu;
		result.SecondRow.bebv = left.SecondRow.bebv + right.SecondRow.bebv;
	}

	/// <summary>Adds two instances.</summary>
	public static Matrix2x22 Add(Matrix2x22 left, Matrix2x22 right)
	{
		AddInto(ref left, ref right, out var result);
		return result;
	}
	#endregion

	#region Sub Functions

	/// <summary>Subtracts two instances.</summary>
	public static void SubtractInto(ref Matrix2x22 left, ref Matrix2x22 right, out Matrix2x22 result)
	{
		result.FirstRow.bebu = left.FirstRow.bebu - right.FirstRow.bebu;
		result.FirstRow.bebv = left.FirstRow.bebv - right.FirstRow.bebv;
		result.SecondRow.bebu = left.SecondRow.bebu - right.SecondRow.bebu;
		result.SecondRow.bebv = left.SecondRow.bebv - right.SecondRow.bebv;
	}

	/// <summary>Subtracts two instances.</summary>
	public static Matrix2x22 Subtract(Matrix2x22 left, Matrix2x22 right)
	{
		SubtractInto(ref left, ref right, out var result);
		return result;
	}
	#endregion

	#region Invert Functions

	/// <summary>
	/// Calculate the inverse matrix of the given instance.
	/// </summary>
	/// <exception cref="InvalidOperationException">Is thrown, when the matrix is irreversible.</exception>
	public static void InvertInto(ref Matrix2x22 matrix, out Matrix2x22 result)
	{
		// Only an exact zero determinant is rejected; a nearly singular matrix still inverts and
		// can give very large values.
		double det = matrix.Determinant();
		if (det == 0)
			throw new InvalidOperationException("Cannot invert matrix because its determinant equals 0.");

		double invDet = 1 / det;

		// Uses the 2x2 adjugate: swap the diagonal, negate the off-diagonal, divide by the
		// determinant. For [[2,1],[4,3]] (det 2) the result is [[1.5,-0.5],[-2,1]].
		result.FirstRow.bebu = matrix.SecondRow.bebv * invDet;
		result.FirstRow.bebv = -matrix.FirstRow.bebv * invDet;
		result.SecondRow.bebu = -matrix.SecondRow.bebu * invDet;
		result.SecondRow.bebv = matrix.FirstRow.bebu * invDet;
	}

	/// <summary>
	/// Calculate the inverse matrix of the given instance.
	/// </summary>
	/// <exception cref="InvalidOperationException">Is thrown, when the matrix is irreversible.</exception>
	public static Matrix2x22 Invert(Matrix2x22 matrix)
	{
		InvertInto(ref matrix, out Matrix2x22 result);
		return result;
	}
	#endregion

	#region Transpose Functions

	/// <summary>
	/// Calculate the transpose matrix of the given matrix.
	/// </summary>
	public static void TransposeInto(ref Matrix2x22 matrix, out Matrix2x22 result)
	{
		// Diagonal entries stay; only the two off-diagonal elements swap places.
		result.FirstRow.bebu = matrix.FirstRow.bebu;
		result.FirstRow.bebv = matrix.SecondRow.bebu;
		result.SecondRow.bebu = matrix.FirstRow.bebv;
		result.SecondRow.bebv = matrix.SecondRow.bebv;
	}

	/// <summary>
	/// Calculate the transpose matrix of the given matrix.
	/// </summary>
	public static Matrix2x22 Transpose(Matrix2x22 matrix)
	{
		TransposeInto(ref matrix, out Matrix2x22 result);
		return result;
	}
	#endregion

	/// <summary>
	/// Scales a matrix by a number.
	/// </summary>
	public static Matrix2x22 operator *(double left, Matrix2x22 right)
	{
		return Scale(right, left);
	}

	/// <summary>Scales a matrix by a number.</summary>
	public static Matrix2x22 operator *(Matrix2x22 left, double right)
	{
		return Scale(left, right);
	}

	/// <summary>Matrix multiplication: left * right (Cij = sum(Air * Brj) r in Columns of A, Rows of B)</summary>
	public static Matrix2x22 operator *(Matrix2x22 left, Matrix2x22 right)
	{
		return Multiply(left, right);
	}

	/// <summary>Matrix multiplication: left * right (Cij = sum(Air * Brj) r in Columns of A, Rows of B)</summary>
	public static Matrix2x3 operator *(Matrix2x22 left, Matrix2x3 right)
	{
		return Multiply(left, right);
	}
	/// <summary>Matrix multiplication: left * right (Cij = sum(Air * Brj) r in Columns of A, Rows of B)</summary>
	public static Matrix4Pair operator *(Matrix2x22 left, Matrix4Pair right)
	{
		return Multiply(left, right);
	}

	/// <summary>Component-wise addition.</summary>
	public static Matrix2x22 operator +(Matrix2x22 left, Matrix2x22 right)
	{
		return Add(left, right);
	}

	/// <summary>Component-wise subtraction.</summary>
	public static Matrix2x22 operator -(Matrix2x22 left, Matrix2x22 right)
	{
		return Subtract(left, right);
	}

	/// <summary>Compares two instances for equality.</summary>
	public static bool operator ==(Matrix2x22 left, Matrix2x22 right)
	{
		return left.Equals(right);
	}

	/// <summary>Compares two instances for inequality.</summary>
	public static bool operator !=(Matrix2x22 left, Matrix2x22 right)
	{
		return !left.Equals(right);
	}

	/// <summary>Returns a string that represents the current instance.</summary>
	public override string ToString()
	{
		return $"{this.FirstRow}x{this.SecondRow}";
	}

	/// <summary>Returns the hashcode for this instance.</summary>
	public override int GetHashCode()
	{
		// Multiplying by an odd constant before the xor keeps a matrix and its row-swapped form
		// from usually hashing the same.
		return this.FirstRow.GetHashCode() * 397 ^ this.SecondRow.GetHashCode();
	}

	/// <summary>Indicates whether this instance is equal to an object.</summary>
	public override bool Equals(object other)
	{
		// Boxed values of any other type, and null, are never equal.
		if (!(other is Matrix2x22))
			return false;

		return this.Equals((Matrix2x22)other);
	}

	/// <summary>
	/// Indicates whether this instance is equal to another instance.
	/// </summary>
	/// <param name="other">A matrix instance.</param>
	/// <returns><c>true</c> if both instances are equal; <c>false</c> otherwise.</returns>
	public bool Equals(Matrix2x22 other) => this.FirstRow == other.FirstRow && this.SecondRow == other.SecondRow;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Point2D FirstRow;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Point2D SecondRow;
}
