/*
 * Holds a 3x3 matrix of doubles in row-major fields M11 to M33 and provides identity, transpose,
 * determinant and inverse; each operation returns a new value.
 */
using System .Collections .Generic ;
using System .Diagnostics ;

internal struct Matrix3x3
{
	public Matrix3x3(double m11, double m12, double m13, double m21, double m22, double m23, double m31, double m32, double m33)
	{
		this.M11 = m11;
		this.M12 = m12;
		this.M13 = m13;
		this.M21 = m21;
		this.M22 = m22;
		this.M23 = m23;
		this.M31 = m31;
		this.M32 = m32;
		this.M33 = m33;
	}

	/// <summary>
	/// Computes the 2x2 minor a*d - b*c and scales it by 1/determinant. Inverse passes the
	/// determinant in, so it is computed only once.
	/// </summary>
	private double Cofactor(double a, double b, double c, double d, double determinant)
	{
		return (a * d - b * c) / determinant;
	}

	public static Matrix3x3 Identity()
	{
		return new Matrix3x3(1.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 1.0);
	}

	public Matrix3x3 Transpose()
	{
		return new Matrix3x3(this.M11, this.M21, this.M31, this.M12, this.M22, this.M32, this.M13, this.M23, this.M33);
	}

	public double Determinant()
	{
		// Rule of Sarrus: three products along the down-right diagonals minus three along the
		// up-right. For the identity only M11*M22*M33 is nonzero, giving 1.
		return this.M11 * this.M22 * this.M33 + this.M12 * this.M23 * this.M31 + this.M13 * this.M21 * this.M32 - this.M13 * this.M22 * this.M31 - this.M11 * this.M23 * this.M32 - this.M12 * this.M21 * this.M33;
	}

	public Matrix3x3 Inverse()
	{
		double determinant = this.Determinant();
		// A singular matrix yields the identity instead of throwing. Only an exact zero counts, so
		// near-singular matrices give very large entries.
		if (determinant == 0.0)
		{
			return Matrix3x3.Identity();
		}
		// Adjugate over the determinant: each element is the signed cofactor of the transposed
		// position. For example, the first-row second entry is the negated minor of M21, taken
		// from rows 1 and 3 and columns 2 and 3.
		return new Matrix3x3(this.Cofactor(this.M22, this.M23, this.M32, this.M33, determinant), -this.Cofactor(this.M12, this.M13, this.M32, this.M33, determinant), this.Cofactor(this.M12, this.M13, this.M22, this.M23, determinant), -this.Cofactor(this.M21, this.M23, this.M31, this.M33, determinant), this.Cofactor(this.M11, this.M13, this.M31, this.M33, determinant), -this.Cofactor(this.M11, this.M13, this.M21, this.M23, determinant), this.Cofactor(this.M21, this.M22, this.M31, this.M32, determinant), -this.Cofactor(this.M11, this.M12, this.M31, this.M32, determinant), this.Cofactor(this.M11, this.M12, this.M21, this.M22, determinant));
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double M11;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double M12;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double M13;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double M21;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double M22;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double M23;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double M31;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double M32;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double M33;
}
