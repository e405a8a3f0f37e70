/*
 * A 3×4 affine transform of doubles, stored as three rows of four entries. Columns 0–2 hold the
 * linear part and column 3 the translation, and Combine treats the bottom row as an implied
 * (0,0,0,1). Static factories build rotations (axis–angle, quaternion, about X, Y or Z),
 * translations and scales. The value-returning forms wrap out-parameter Fill or Into forms.
 * Combine composes two transforms, TransformMatrixInto multiplies by a 4×3 AffineMatrix3 to give a
 * 3×3 result, and Sum, Difference and Scale work entry by entry. Operators, equality and hashing
 * pass through to these methods and to Vector43.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

[Serializable]
internal struct Transform3D : IEquatable<Transform3D>
{
	/// <summary>
	/// clnt, clnu and clnv are columns 0–2 of this row, and clnw is its translation entry, as the
	/// factories fill them. Row1 and Row2 follow the same layout.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Vector43 Row0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Vector43 Row1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Vector43 Row2;

	/// <summary>
	/// Rows are stored as given, with no normalisation.
	/// </summary>
	public Transform3D(Vector43 m0, Vector43 m1, Vector43 m2)
	{
		Row0 = m0;
		Row1 = m1;
		Row2 = m2;
	}

	public Transform3D(double m00, double m01, double m02, double m10, double m11, double m12, double m20, double m21, double m22, double m30, double m31, double m32)
	{
		Row0 = new Vector43(m00, m01, m02, m10);
		Row1 = new Vector43(m11, m12, m20, m21);
		Row2 = new Vector43(m22, m30, m31, m32);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static Transform3D Empty = new Transform3D(Vector43.clob, Vector43.clob, Vector43.clob);

	public Vector32 GetColumn0()
	{
		return new Vector32(Row0.clnt, Row1.clnt, Row2.clnt);
	}

	public Vector32 GetColumn1()
	{
		return new Vector32(Row0.clnu, Row1.clnu, Row2.clnu);
	}

	public Vector32 GetColumn2()
	{
		return new Vector32(Row0.clnv, Row1.clnv, Row2.clnv);
	}

	/// <summary>
	/// Column 3 is the translation (x, y, z) that FillTranslation writes into the clnw entries.
	/// </summary>
	public Vector32 GetColumn3()
	{
		return new Vector32(Row0.clnw, Row1.clnw, Row2.clnw);
	}

	/// <summary>
	/// Each RowN X/Y/Z/W accessor maps to clnt/clnu/clnv/clnw of that row. The W entries are the
	/// translation.
	/// </summary>
	public double GetRow0X()
	{
		return Row0.clnt;
	}

	public void SetRow0X(double value)
	{
		Row0.clnt = value;
	}

	public double GetRow0Y()
	{
		return Row0.clnu;
	}

	public void SetRow0Y(double value)
	{
		Row0.clnu = value;
	}

	public double GetRow0Z()
	{
		return Row0.clnv;
	}

	public void SetRow0Z(double value)
	{
		Row0.clnv = value;
	}

	public double GetRow0W()
	{
		return Row0.clnw;
	}

	public void SetRow0W(double value)
	{
		Row0.clnw = value;
	}

	public double GetRow1X()
	{
		return Row1.clnt;
	}

	public void SetRow1X(double value)
	{
		Row1.clnt = value;
	}

	public double GetRow1Y()
	{
		return Row1.clnu;
	}

	public void SetRow1Y(double value)
	{
		Row1.clnu = value;
	}

	public double GetRow1Z()
	{
		return Row1.clnv;
	}

	public void SetRow1Z(double value)
	{
		Row1.clnv = value;
	}

	public double GetRow1W()
	{
		return Row1.clnw;
	}

	public void SetRow1W(double value)
	{
		Row1.clnw = value;
	}

	public double GetRow2X()
	{
		return Row2.clnt;
	}

	public void SetRow2X(double value)
	{
		Row2.clnt = value;
	}

	public double GetRow2Y()
	{
		return Row2.clnu;
	}

	public void SetRow2Y(double value)
	{
		Row2.clnu = value;
	}

	public double GetRow2Z()
	{
		return Row2.clnv;
	}

	public void SetRow2Z(double value)
	{
		Row2.clnv = value;
	}

	public double GetRow2W()
	{
		return Row2.clnw;
	}

	public void SetRow2W(double value)
	{
		Row2.clnw = value;
	}

	/// <summary>
	/// The diagonal of the linear part only. The translation column is not included.
	/// </summary>
	public Vector32 GetDiagonal()
	{
		return new Vector32(Row0.clnt, Row1.clnu, Row2.clnv);
	}

	public void SetDiagonal(Vector32 value)
	{
		Row0.clnt = value.aaxa;
		Row1.clnu = value.aaxb;
		Row2.clnv = value.aaxc;
	}

	/// <summary>
	/// For CreateScale(2, 3, 4) the trace is 2 + 3 + 4 = 9.
	/// </summary>
	public double GetTrace()
	{
		return Row0.clnt + Row1.clnu + Row2.clnv;
	}

	/// <summary>
	/// Rows 0–2 pick a Vector43, and that row's own indexer decides which columns are valid. Any
	/// other row throws IndexOutOfRangeException, with a message built from StringTable2 lookups
	/// and the two indices.
	/// </summary>
	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public double this[int row, int column]
	{
		get
		{
			switch (row)
			{
			case 0:
				return Row0[column];
			case 1:
				return Row1[column];
			case 2:
				return Row2[column];
			default:
				throw new IndexOutOfRangeException(StringTable2.Lookup(-2077893635) + row + StringTable2.Lookup(-2076844183) + column + StringTable2.Lookup(-2076844136));
			}
		}
		set
		{
			switch (row)
			{
			case 0:
				Row0[column] = value;
				break;
			case 1:
				Row1[column] = value;
				break;
			case 2:
				Row2[column] = value;
				break;
			default:
				throw new IndexOutOfRangeException(StringTable2.Lookup(-2077894135) + row + StringTable2.Lookup(-2076844183) + column + StringTable2.Lookup(-2076844136));
			}
		}
	}

	public void Orthonormalize()
	{
		this = Invert(this);
	}

	/// <summary>
	/// Fills an axis–angle rotation in the Rodrigues form using t = 1 − cos and sets every
	/// translation entry to 0. aaxo() runs on the local copy of axis before its components are
	/// read. With components (0,0,1) and angle π/2, Row0 becomes about (0,−1,0) and Row1 about
	/// (1,0,0).
	/// </summary>
	public static void RotateAroundAxis(Vector32 axis, double angle, out Transform3D result)
	{
		axis.aaxo();
		double x = axis.aaxa;
		double y = axis.aaxb;
		double z = axis.aaxc;
		double cos = Math.Cos(angle);
		double sin = Math.Sin(angle);
		double t = 1.0 - cos;
		double txx = t * x * x;
		double txy = t * x * y;
		double txz = t * x * z;
		double tyy = t * y * y;
		double tyz = t * y * z;
		double tzz = t * z * z;
		double sx = sin * x;
		double sy = sin * y;
		double sz = sin * z;
		result.Row0.clnt = txx + cos;
		result.Row0.clnu = txy - sz;
		result.Row0.clnv = txz + sy;
		result.Row0.clnw = 0.0;
		result.Row1.clnt = txy + sz;
		result.Row1.clnu = tyy + cos;
		result.Row1.clnv = tyz - sx;
		result.Row1.clnw = 0.0;
		result.Row2.clnt = txz - sy;
		result.Row2.clnu = tyz + sx;
		result.Row2.clnv = tzz + cos;
		result.Row2.clnw = 0.0;
	}

	public static Transform3D CreateAxisRotation(Vector32 axis, double angle)
	{
		RotateAroundAxis(axis, angle, out var result);
		return result;
	}

	/// <summary>
	/// Reads x, y and z from fjwf, fjwg and fjwh, and w from cebb(), then uses doubled products to
	/// fill the linear part, with zero translation. q is not normalised, so the result is a pure
	/// rotation only for a unit quaternion. (0,0,0,1) gives the identity linear part.
	/// </summary>
	public static void FromQuaternion(ref Quaternion q, out Transform3D result)
	{
		double x = q.fjwf;
		double y = q.fjwg;
		double z = q.fjwh;
		double w = q.cebb();
		double x2 = 2.0 * x;
		double y2 = 2.0 * y;
		double z2 = 2.0 * z;
		double xx = x2 * x;
		double yy = y2 * y;
		double zz = z2 * z;
		double xy = x2 * y;
		double xz = x2 * z;
		double yz = y2 * z;
		double wx = x2 * w;
		double wy = y2 * w;
		double wz = z2 * w;
		result.Row0.clnt = 1.0 - (yy + zz);
		result.Row0.clnu = xy + wz;
		result.Row0.clnv = xz - wy;
		result.Row0.clnw = 0.0;
		result.Row1.clnt = xy - wz;
		result.Row1.clnu = 1.0 - (xx + zz);
		result.Row1.clnv = yz + wx;
		result.Row1.clnw = 0.0;
		result.Row2.clnt = xz + wy;
		result.Row2.clnu = yz - wx;
		result.Row2.clnv = 1.0 - (xx + yy);
		result.Row2.clnw = 0.0;
	}

	public static Transform3D FromQuaternion(Quaternion q)
	{
		FromQuaternion(ref q, out var result);
		return result;
	}

	/// <summary>
	/// Row 0 and column 0 stay as identity entries. +sin goes at row 1 column 2 and −sin at row 2
	/// column 1, with zero translation.
	/// </summary>
	public static void FillRotationX(double angle, out Transform3D result)
	{
		double cos = Math.Cos(angle);
		double sin = Math.Sin(angle);
		result.Row0.clnt = 1.0;
		result.Row0.clnu = 0.0;
		result.Row0.clnv = 0.0;
		result.Row0.clnw = 0.0;
		result.Row1.clnt = 0.0;
		result.Row1.clnu = cos;
		result.Row1.clnv = sin;
		result.Row1.clnw = 0.0;
		result.Row2.clnt = 0.0;
		result.Row2.clnu = -sin;
		result.Row2.clnv = cos;
		result.Row2.clnw = 0.0;
	}

	public static Transform3D CreateRotationX(double angle)
	{
		FillRotationX(angle, out var result);
		return result;
	}

	/// <summary>
	/// Row 1 and column 1 stay as identity entries. −sin goes at row 0 column 2 and +sin at row 2
	/// column 0.
	/// </summary>
	public static void FillRotationY(double angle, out Transform3D result)
	{
		double cos = Math.Cos(angle);
		double sin = Math.Sin(angle);
		result.Row0.clnt = cos;
		result.Row0.clnu = 0.0;
		result.Row0.clnv = -sin;
		result.Row0.clnw = 0.0;
		result.Row1.clnt = 0.0;
		result.Row1.clnu = 1.0;
		result.Row1.clnv = 0.0;
		result.Row1.clnw = 0.0;
		result.Row2.clnt = sin;
		result.Row2.clnu = 0.0;
		result.Row2.clnv = cos;
		result.Row2.clnw = 0.0;
	}

	public static Transform3D CreateRotationY(double angle)
	{
		FillRotationY(angle, out var result);
		return result;
	}

	/// <summary>
	/// Row 2 and column 2 stay as identity entries. +sin goes at row 0 column 1 and −sin at row 1
	/// column 0.
	/// </summary>
	public static void FillRotationZ(double angle, out Transform3D result)
	{
		double cos = Math.Cos(angle);
		double sin = Math.Sin(angle);
		result.Row0.clnt = cos;
		result.Row0.clnu = sin;
		result.Row0.clnv = 0.0;
		result.Row0.clnw = 0.0;
		result.Row1.clnt = -sin;
		result.Row1.clnu = cos;
		result.Row1.clnv = 0.0;
		result.Row1.clnw = 0.0;
		result.Row2.clnt = 0.0;
		result.Row2.clnu = 0.0;
		result.Row2.clnv = 1.0;
		result.Row2.clnw = 0.0;
	}

	public static Transform3D CreateRotationZ(double angle)
	{
		FillRotationZ(angle, out var result);
		return result;
	}

	/// <summary>
	/// The linear part is the identity and (x, y, z) goes into the clnw column, so Combine with
	/// another transform adds this offset after the linear part.
	/// </summary>
	public static void FillTranslation(double x, double y, double z, out Transform3D result)
	{
		result.Row0.clnt = 1.0;
		result.Row0.clnu = 0.0;
		result.Row0.clnv = 0.0;
		result.Row0.clnw = x;
		result.Row1.clnt = 0.0;
		result.Row1.clnu = 1.0;
		result.Row1.clnv = 0.0;
		result.Row1.clnw = y;
		result.Row2.clnt = 0.0;
		result.Row2.clnu = 0.0;
		result.Row2.clnv = 1.0;
		result.Row2.clnw = z;
	}

	public static void FillTranslationVector(ref Vector32 translation, out Transform3D result)
	{
		result.Row0.clnt = 1.0;
		result.Row0.clnu = 0.0;
		result.Row0.clnv = 0.0;
		result.Row0.clnw = translation.aaxa;
		result.Row1.clnt = 0.0;
		result.Row1.clnu = 1.0;
		result.Row1.clnv = 0.0;
		result.Row1.clnw = translation.aaxb;
		result.Row2.clnt = 0.0;
		result.Row2.clnu = 0.0;
		result.Row2.clnv = 1.0;
		result.Row2.clnw = translation.aaxc;
	}

	public static Transform3D CreateTranslation(double x, double y, double z)
	{
		FillTranslation(x, y, z, out var result);
		return result;
	}

	public static Transform3D CreateTranslationVector(Vector32 s)
	{
		FillTranslation(s.aaxa, s.aaxb, s.aaxc, out var result);
		return result;
	}

	public static Transform3D CreateUniformScale(double scale)
	{
		return CreateScale(scale, scale, scale);
	}

	public static Transform3D CreateScaleVector(Vector32 s)
	{
		return CreateScale(s.aaxa, s.aaxb, s.aaxc);
	}

	/// <summary>
	/// Diagonal x, y, z with zeros elsewhere, including the translation. CreateUniformScale and
	/// CreateScaleVector both route here.
	/// </summary>
	public static Transform3D CreateScale(double x, double y, double z)
	{
		Transform3D result = default(Transform3D);
		result.Row0.clnt = x;
		result.Row0.clnu = 0.0;
		result.Row0.clnv = 0.0;
		result.Row0.clnw = 0.0;
		result.Row1.clnt = 0.0;
		result.Row1.clnu = y;
		result.Row1.clnv = 0.0;
		result.Row1.clnw = 0.0;
		result.Row2.clnt = 0.0;
		result.Row2.clnu = 0.0;
		result.Row2.clnv = z;
		result.Row2.clnw = 0.0;
		return result;
	}

	public static Matrix3x3 TransformMatrix(Transform3D lhs, AffineMatrix3 rhs)
	{
		TransformMatrixInto(ref lhs, ref rhs, out var result);
		return result;
	}

	/// <summary>
	/// Treats rhs's rows Row0, eiok, eiol and eiom as a 4×3 matrix. Each result entry is one lhs
	/// row (all four entries) times one rhs column, so rhs's fourth row is weighted by lhs's
	/// translation column. The result rows are bndu, bndv and bndw.
	/// </summary>
	public static void TransformMatrixInto(ref Transform3D lhs, ref AffineMatrix3 rhs, out Matrix3x3 result)
	{
		double m00 = lhs.Row0.clnt;
		double m01 = lhs.Row0.clnu;
		double m02 = lhs.Row0.clnv;
		double m03 = lhs.Row0.clnw;
		double m10 = lhs.Row1.clnt;
		double m11 = lhs.Row1.clnu;
		double m12 = lhs.Row1.clnv;
		double m13 = lhs.Row1.clnw;
		double m20 = lhs.Row2.clnt;
		double m21 = lhs.Row2.clnu;
		double m22 = lhs.Row2.clnv;
		double m23 = lhs.Row2.clnw;
		double r0x = rhs.Row0.aaxa;
		double r0y = rhs.Row0.aaxb;
		double r0z = rhs.Row0.aaxc;
		double r1x = rhs.eiok.aaxa;
		double r1y = rhs.eiok.aaxb;
		double r1z = rhs.eiok.aaxc;
		double r2x = rhs.eiol.aaxa;
		double r2y = rhs.eiol.aaxb;
		double r2z = rhs.eiol.aaxc;
		double r3x = rhs.eiom.aaxa;
		double r3y = rhs.eiom.aaxb;
		double r3z = rhs.eiom.aaxc;
		result.bndu.aaxa = m00 * r0x + m01 * r1x + m02 * r2x + m03 * r3x;
		result.bndu.aaxb = m00 * r0y + m01 * r1y + m02 * r2y + m03 * r3y;
		result.bndu.aaxc = m00 * r0z + m01 * r1z + m02 * r2z + m03 * r3z;
		result.bndv.aaxa = m10 * r0x + m11 * r1x + m12 * r2x + m13 * r3x;
		result.bndv.aaxb = m10 * r0y + m11 * r1y + m12 * r2y + m13 * r3y;
		result.bndv.aaxc = m10 * r0z + m11 * r1z + m12 * r2z + m13 * r3z;
		result.bndw.aaxa = m20 * r0x + m21 * r1x + m22 * r2x + m23 * r3x;
		result.bndw.aaxb = m20 * r0y + m21 * r1y + m22 * r2y + m23 * r3y;
		result.bndw.aaxc = m20 * r0z + m21 * r1z + m22 * r2z + m23 * r3z;
	}

	public static Transform3D Combine(Transform3D lhs, Transform3D rhs)
	{
		CombineInto(ref lhs, ref rhs, out var result);
		return result;
	}

	/// <summary>
	/// A matrix product with implied (0,0,0,1) bottom rows. The linear parts multiply, and the
	/// translation is lhs's linear part times rhs's translation plus lhs's translation. Two pure
	/// translations (1,2,3) and (4,5,6) give (5,7,9). Scale 2 times translation (1,0,0) gives
	/// (2,0,0). Every input is copied to a local before result is written, so the same variable may
	/// be passed as input and as result.
	/// </summary>
	public static void CombineInto(ref Transform3D lhs, ref Transform3D rhs, out Transform3D result)
	{
		double a00 = lhs.Row0.clnt;
		double a01 = lhs.Row0.clnu;
		double a02 = lhs.Row0.clnv;
		double a03 = lhs.Row0.clnw;
		double a10 = lhs.Row1.clnt;
		double a11 = lhs.Row1.clnu;
		double a12 = lhs.Row1.clnv;
		double a13 = lhs.Row1.clnw;
		double a20 = lhs.Row2.clnt;
		double a21 = lhs.Row2.clnu;
		double a22 = lhs.Row2.clnv;
		double a23 = lhs.Row2.clnw;
		double b00 = rhs.Row0.clnt;
		double b01 = rhs.Row0.clnu;
		double b02 = rhs.Row0.clnv;
		double b03 = rhs.Row0.clnw;
		double b10 = rhs.Row1.clnt;
		double b11 = rhs.Row1.clnu;
		double b12 = rhs.Row1.clnv;
		double b13 = rhs.Row1.clnw;
		double b20 = rhs.Row2.clnt;
		double b21 = rhs.Row2.clnu;
		double b22 = rhs.Row2.clnv;
		double b23 = rhs.Row2.clnw;
		result.Row0.clnt = a00 * b00 + a01 * b10 + a02 * b20;
		result.Row0.clnu = a00 * b01 + a01 * b11 + a02 * b21;
		result.Row0.clnv = a00 * b02 + a01 * b12 + a02 * b22;
		result.Row0.clnw = a00 * b03 + a01 * b13 + a02 * b23 + a03;
		result.Row1.clnt = a10 * b00 + a11 * b10 + a12 * b20;
		result.Row1.clnu = a10 * b01 + a11 * b11 + a12 * b21;
		result.Row1.clnv = a10 * b02 + a11 * b12 + a12 * b22;
		result.Row1.clnw = a10 * b03 + a11 * b13 + a12 * b23 + a13;
		result.Row2.clnt = a20 * b00 + a21 * b10 + a22 * b20;
		result.Row2.clnu = a20 * b01 + a21 * b11 + a22 * b21;
		result.Row2.clnv = a20 * b02 + a21 * b12 + a22 * b22;
		result.Row2.clnw = a20 * b03 + a21 * b13 + a22 * b23 + a23;
	}

	public static Transform3D Scale(Transform3D value, double scale)
	{
		ScaleInto(ref value, scale, out var result);
		return result;
	}

	/// <summary>
	/// Multiplies all twelve entries, translation included, so translation (1,2,3) scaled by 2
	/// becomes (2,4,6).
	/// </summary>
	public static void ScaleInto(ref Transform3D right, double scale, out Transform3D result)
	{
		result.Row0 = right.Row0 * scale;
		result.Row1 = right.Row1 * scale;
		result.Row2 = right.Row2 * scale;
	}

	public static Transform3D Sum(Transform3D left, Transform3D right)
	{
		SumInto(ref left, ref right, out var result);
		return result;
	}

	/// <summary>
	/// Entry-by-entry sum of all twelve values. DifferenceInto below subtracts the same way.
	/// </summary>
	public static void SumInto(ref Transform3D left, ref Transform3D right, out Transform3D result)
	{
		result.Row0 = left.Row0 + right.Row0;
		result.Row1 = left.Row1 + right.Row1;
		result.Row2 = left.Row2 + right.Row2;
	}

	public static Transform3D Difference(Transform3D left, Transform3D right)
	{
		DifferenceInto(ref left, ref right, out var result);
		return result;
	}

	public static void DifferenceInto(ref Transform3D left, ref Transform3D right, out Transform3D result)
	{
		result.Row0 = left.Row0 - right.Row0;
		result.Row1 = left.Row1 - right.Row1;
		result.Row2 = left.Row2 - right.Row2;
	}

	public static Transform3D Invert(Transform3D m)
	{
		InvertInto(ref m, out var result);
		return result;
	}

	/// <summary>
	/// Each result row takes one column of mat's linear part, divided by that column's own aaxm().
	/// Its fourth entry is the negated aaxp of that vector with mat's translation column. All of
	/// mat is read before result is written, so the two may alias.
	/// </summary>
	public static void InvertInto(ref Transform3D mat, out Transform3D result)
	{
		Matrix3x3 axes = new Matrix3x3(mat.GetColumn0(), mat.GetColumn1(), mat.GetColumn2());
		axes.bndu /= axes.bndu.aaxm();
		axes.bndv /= axes.bndv.aaxm();
		axes.bndw /= axes.bndw.aaxm();
		Vector32 right = new Vector32(mat.Row0.clnw, mat.Row1.clnw, mat.Row2.clnw);
		result.Row0 = new Vector43(axes.bndu, -Vector32.aaxp(axes.bndu, right));
		result.Row1 = new Vector43(axes.bndv, -Vector32.aaxp(axes.bndv, right));
		result.Row2 = new Vector43(axes.bndw, -Vector32.aaxp(axes.bndw, right));
	}

	/// <summary>
	/// The four columns, translation last, become the AffineMatrix3's four rows. ToMatrix4x3Into
	/// fills them the same way.
	/// </summary>
	public static AffineMatrix3 ToMatrix4x3(Transform3D mat)
	{
		return new AffineMatrix3(mat.GetColumn0(), mat.GetColumn1(), mat.GetColumn2(), mat.GetColumn3());
	}

	public static void ToMatrix4x3Into(ref Transform3D mat, out AffineMatrix3 result)
	{
		result.Row0 = mat.GetColumn0();
		result.eiok = mat.GetColumn1();
		result.eiol = mat.GetColumn2();
		result.eiom = mat.GetColumn3();
	}

	public static Matrix3x3 operator *(Transform3D left, AffineMatrix3 right)
	{
		return TransformMatrix(left, right);
	}

	/// <summary>
	/// Order matters: left * right is Combine with left as the left matrix.
	/// </summary>
	public static Transform3D operator *(Transform3D left, Transform3D right)
	{
		return Combine(left, right);
	}

	public static Transform3D operator *(Transform3D left, double right)
	{
		return Scale(left, right);
	}

	public static Transform3D operator +(Transform3D left, Transform3D right)
	{
		return Sum(left, right);
	}

	public static Transform3D operator -(Transform3D left, Transform3D right)
	{
		return Difference(left, right);
	}

	public static bool operator ==(Transform3D left, Transform3D right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(Transform3D left, Transform3D right)
	{
		return !left.Equals(right);
	}

	public override string ToString()
	{
		return string.Format(StringTable2.Lookup(-2077894062), Row0, Row1, Row2);
	}

	/// <summary>
	/// Mixes the row hashes with the multiplier 397, so swapping rows changes the hash.
	/// </summary>
	public override int GetHashCode()
	{
		int hash = Row0.GetHashCode();
		hash = (hash * 397) ^ Row1.GetHashCode();
		return (hash * 397) ^ Row2.GetHashCode();
	}

	/// <summary>
	/// null and boxed values of any other type return false.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (!(obj is Transform3D))
		{
			return false;
		}
		return Equals((Transform3D)obj);
	}

	/// <summary>
	/// Row2 is compared only once Row0 and Row1 are equal under Vector43's == operator.
	/// </summary>
	public bool Equals(Transform3D other)
	{
		if (Row0 == other.Row0 && Row1 == other.Row1)
		{
			return Row2 == other.Row2;
		}
		return false;
	}
}
