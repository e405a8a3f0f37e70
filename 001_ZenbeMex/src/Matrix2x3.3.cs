/*
 * A 2x3 double matrix held as two three-component row vectors. It offers rotation and axis-scaling
 * factories, entry-wise sum, difference and scalar scaling, and products with three-row right
 * operands of two, three or four columns. It also provides a transpose into a 3x2 matrix and value
 * equality. Each operation is split into a Write method that reads ref inputs and fills an out
 * result, and a wrapper that takes copies, calls it and returns the result. The arithmetic
 * operators only call those wrappers, and all state lives in FirstRow and SecondRow.
 */
#region Usings
using System;
using System.Diagnostics;
#endregion 
/// <summary>
/// Represents a 2x3 matrix of doubles stored as two rows.
/// </summary>
internal struct Matrix2x3 : IEquatable<Matrix2x3>
{
    /// <summary>
    /// Row 0: its aaxa, aaxb and aaxc components are columns 0, 1 and 2, as every accessor below
    /// maps them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Vector32 FirstRow;
    /// <summary>
    /// Row 1, laid out the same way as FirstRow.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Vector32 SecondRow;
	#region Constructors
	/// <summary>
	/// Constructs a new 2x3 matrix with the given rows.
	/// </summary>
	/// <param name="r0">The first row of the matrix.</param>
	/// <param name="r1">The second row of the matrix.</param>
	public Matrix2x3(Vector32 r0, Vector32 r1)
	{
		FirstRow = r0;
		SecondRow = r1;
	}
	
	/// <summary>
	/// Arguments are row-major, m&lt;row&gt;&lt;column&gt;: the first three fill row 0 and the last
	/// three row 1, so (1,2,3,4,5,6) gives rows (1,2,3) and (4,5,6).
	/// </summary>
	public Matrix2x3(double m00, double m01, double m02, double m10, double m11, double m12)
	{
        this.FirstRow = new Vector32(m00, m01, m02);
        this.SecondRow = new Vector32(m10, m11, m12);
	}
	#endregion Constructors
    #region Fields
    /// <summary>
    /// The first row holds 1 in column 0 and the second row holds 1 in column 1; every other entry,
    /// including the third column, is zero.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Matrix2x3 Identity = new Matrix2x3(new Vector32(1.0, 0.0, 0.0), new Vector32(0.0, 1.0, 0.0));
    #endregion Fields
    #region Properties
    /// <summary>
    /// Column accessors pair the two rows' components for one column: Point2D.bebu comes from or
    /// goes to FirstRow and bebv to SecondRow, and a setter changes only that column's two entries.
    /// </summary>
    public Point2D GetColumn0()
    {
        return new Point2D(FirstRow.aaxa, SecondRow.aaxa);
    }
    public void SetColumn0(Point2D value)
    {
        FirstRow.aaxa = value.bebu;
        SecondRow.aaxa = value.bebv;
    }
    public Point2D GetColumn1()
    {
        return new Point2D(FirstRow.aaxb, SecondRow.aaxb);
    }
    public void SetColumn1(Point2D value)
    {
        FirstRow.aaxb = value.bebu;
        SecondRow.aaxb = value.bebv;
    }
    public Point2D GetColumn2()
    {
        return new Point2D(FirstRow.aaxc, SecondRow.aaxc);
    }
    public void SetColumn2(Point2D value)
    {
        FirstRow.aaxc = value.bebu;
        SecondRow.aaxc = value.bebv;
    }
    /// <summary>
    /// Single-entry accessors are named M&lt;row&gt;&lt;column&gt;, zero-based, so M12 is
    /// SecondRow.aaxc, the third column of row 1.
    /// </summary>
    public double GetM00()
    {
        return FirstRow.aaxa;
    }
    public void SetM00(double value)
    {
        FirstRow.aaxa = value;
    }
    public double GetM01()
    {
        return FirstRow.aaxb;
    }
    public void SetM01(double value)
    {
        FirstRow.aaxb = value;
    }
    public double GetM02()
    {
        return FirstRow.aaxc;
    }
    public void SetM02(double value)
    {
        FirstRow.aaxc = value;
    }
    public double GetM10()
    {
        return SecondRow.aaxa;
    }
    public void SetM10(double value)
    {
        SecondRow.aaxa = value;
    }
    public double GetM11()
    {
        return SecondRow.aaxb;
    }
    public void SetM11(double value)
    {
        SecondRow.aaxb = value;
    }
    public double GetM12()
    {
        return SecondRow.aaxc;
    }
    public void SetM12(double value)
    {
        SecondRow.aaxc = value;
    }
    /// <summary>
    /// The diagonal of the left 2x2 block, M00 and M11; the third column has no diagonal entry.
    /// </summary>
    public Point2D GetDiagonal()
    {
        return new Point2D(FirstRow.aaxa, SecondRow.aaxb);
    }
    public void SetDiagonal(Point2D value)
    {
        FirstRow.aaxa = value.bebu;
        SecondRow.aaxb = value.bebv;
    }
    /// <summary>
    /// Sum of M00 and M11, so Identity gives 2 and a rotation by angle a gives 2cos(a).
    /// </summary>
    public double Trace()
    {
        return FirstRow.aaxa + SecondRow.aaxb;
    }
    /// <summary>
    /// Row 0 or 1 picks a row vector and the column goes to that vector's own indexer. Any other
    /// row throws IndexOutOfRangeException with both indices in the message, on get and on set.
    /// </summary>
    [ DebuggerBrowsable ( DebuggerBrowsableState.Never)]
	public double this [int row, int column]
	{
        get
        {
            if (row == 0)
            {
                return FirstRow[column];
            }
            else if (row == 1)
            {
                return SecondRow[column];
            }
            throw new IndexOutOfRangeException ("You tried to access this matrix at: (" + row + ", " + column + ")");
        }
        set
        {
            if (row == 0)
            {
                FirstRow[column] = value;
            }
            else if (row == 1)
            {
                SecondRow[column] = value;
            }
            else
            {
                throw new IndexOutOfRangeException("You tried to set this matrix at: (" + row + ", " + column + ")");
            }
        }
    }
	#endregion Properties
    /// <summary>
    /// The angle is in radians, as Math.Cos and Math.Sin take it; row 0 is (cos, sin, 0) and row 1
    /// is (-sin, cos, 0). For example, π/2 gives rows (0, 1, 0) and (-1, 0, 0) up to rounding of
    /// cos. Every entry is written, as the out parameter requires.
    /// </summary>
    public static void WriteRotation(double angle, out Matrix2x3 result)
    {
        double cos = System.Math.Cos(angle);
        double sin = System.Math.Sin(angle);
        result.FirstRow.aaxa = cos;
        result.FirstRow.aaxb = sin;
        result.FirstRow.aaxc = 0;
        result.SecondRow.aaxa = -sin;
        result.SecondRow.aaxb = cos;
        result.SecondRow.aaxc = 0;
    }
    /// <summary>
    /// Value-returning form of WriteRotation; each Create, Scale, Multiply, Add, Subtract and To
    /// wrapper below follows this same pattern.
    /// </summary>
    public static Matrix2x3 CreateRotation(double angle)
    {
        Matrix2x3 result;
        WriteRotation(angle, out result);
        return result;
    }
    /// <summary>
    /// Writes scale into M00 and M11 and zero into the other four entries, so a scale of 1
    /// reproduces Identity and 0 gives the zero matrix.
    /// </summary>
    public static void WriteUniformScale(double scale, out Matrix2x3 result)
    {
        result.FirstRow.aaxa = scale;
        result.FirstRow.aaxb = 0;
        result.FirstRow.aaxc = 0;
        result.SecondRow.aaxa = 0;
        result.SecondRow.aaxb = scale;
        result.SecondRow.aaxc = 0;
    }
    public static Matrix2x3 CreateUniformScale(double scale)
    {
        Matrix2x3 result;
        WriteUniformScale(scale, out result);
        return result;
    }
    /// <summary>
    /// Non-uniform scaling: bebu goes to M00, bebv to M11 and everything else is zero, so (2, 3)
    /// gives rows (2,0,0) and (0,3,0).
    /// </summary>
    public static void WriteScale(Point2D scale, out Matrix2x3 result)
    {
        result.FirstRow.aaxa = scale.bebu;
        result.FirstRow.aaxb = 0;
        result.FirstRow.aaxc = 0;
        result.SecondRow.aaxa = 0;
        result.SecondRow.aaxb = scale.bebv;
        result.SecondRow.aaxc = 0;
    }
    public static Matrix2x3 CreateScale(Point2D scale)
    {
        Matrix2x3 result;
        WriteScale(scale, out result);
        return result;
    }
    /// <summary>
    /// Same result as WriteScale, with the two factors passed separately.
    /// </summary>
    public static void WriteScale2D(double xScale, double yScale, out Matrix2x3 result)
    {
        result.FirstRow.aaxa = xScale;
        result.FirstRow.aaxb = 0.0;
        result.FirstRow.aaxc = 0.0;
        result.SecondRow.aaxa = 0.0;
        result.SecondRow.aaxb = yScale;
        result.SecondRow.aaxc = 0.0;
    }
    public static Matrix2x3 CreateScale2D(double xScale, double yScale)
    {
        Matrix2x3 result;
        WriteScale2D(xScale, yScale, out result);
        return result;
    }
    /// <summary>
    /// Multiplies each of the six entries by right. Every result entry reads only the matching
    /// entry of left, so result may be the same variable as left.
    /// </summary>
    public static void WriteScaled(ref Matrix2x3 left, double right, out Matrix2x3 result)
    {
        result.FirstRow.aaxa = left.FirstRow.aaxa * right;
        result.FirstRow.aaxb = left.FirstRow.aaxb * right;
        result.FirstRow.aaxc = left.FirstRow.aaxc * right;
        result.SecondRow.aaxa = left.SecondRow.aaxa * right;
        result.SecondRow.aaxb = left.SecondRow.aaxb * right;
        result.SecondRow.aaxc = left.SecondRow.aaxc * right;
    }
    public static Matrix2x3 Scale(Matrix2x3 left, double right)
    {
        Matrix2x3 result;
        WriteScaled(ref left, right, out result);
        return result;
    }
    /// <summary>
    /// Matrix product of this 2x3 with a three-row, two-column matrix, giving a 2x2. Right's rows
    /// clal, clam and clan supply (ctnf, ctng) and are weighted by left's columns 0, 1 and 2. With
    /// Identity on the left the result is clal and clam, and clan drops out because the third
    /// column is zero.
    /// </summary>
    public static void WriteTransformPoints(ref Matrix2x3 left, ref Matrix3x22 right, out Matrix2x22 result)
    {
        double lM11 = left.FirstRow.aaxa; double lM12 = left.FirstRow.aaxb; double lM13 = left.FirstRow.aaxc;
        double lM21 = left.SecondRow.aaxa; double lM22 = left.SecondRow.aaxb; double lM23 = left.SecondRow.aaxc;
        double rX = right.clal.ctnf; double rY = right.clal.ctng;
        double rZ = right.clam.ctnf; double rW = right.clam.ctng;
        double tX = right.clan.ctnf; double tY = right.clan.ctng;
        result.ctid.bebu = (lM11 * rX) + (lM12 * rZ) + (lM13 * tX);
        result.ctid.bebv = (lM11 * rY) + (lM12 * rW) + (lM13 * tY);
        result.ctie.bebu = (lM21 * rX) + (lM22 * rZ) + (lM23 * tX);
        result.ctie.bebv = (lM21 * rY) + (lM22 * rW) + (lM23 * tY);
    }
    public static Matrix2x22 TransformPoints(Matrix2x3 left, Matrix3x22 right)
    {
        Matrix2x22 result;
        WriteTransformPoints(ref left, ref right, out result);
        return result;
    }
    /// <summary>
    /// Row-by-column product with a 3x3 right operand, keeping the 2x3 shape: entry (r, c) is
    /// left's row r dotted with right's column c. Left is copied to locals first, so passing the
    /// same variable as left and result still gives the full product. Identity on the left returns
    /// right's Row0 and Row1 unchanged.
    /// </summary>
    public static void WriteMultiplied(ref Matrix2x3 left, ref Matrix3x32 right, out Matrix2x3 result)
    {
        double lM11 = left.FirstRow.aaxa; double lM12 = left.FirstRow.aaxb; double lM13 = left.FirstRow.aaxc;
        double lM21 = left.SecondRow.aaxa; double lM22 = left.SecondRow.aaxb; double lM23 = left.SecondRow.aaxc;
        double rM11 = right.Row0.evhq; double rM12 = right.Row0.evhr; double rM13 = right.Row0.evhs;
        double rM21 = right.Row1.evhq; double rM22 = right.Row1.evhr; double rM23 = right.Row1.evhs;
        double rM31 = right.Row2.evhq; double rM32 = right.Row2.evhr; double rM33 = right.Row2.evhs;
        result.FirstRow.aaxa = (lM11 * rM11) + (lM12 * rM21) + (lM13 * rM31);
        result.FirstRow.aaxb = (lM11 * rM12) + (lM12 * rM22) + (lM13 * rM32);
        result.FirstRow.aaxc = (lM11 * rM13) + (lM12 * rM23) + (lM13 * rM33);
        result.SecondRow.aaxa = (lM21 * rM11) + (lM22 * rM21) + (lM23 * rM31);
        result.SecondRow.aaxb = (lM21 * rM12) + (lM22 * rM22) + (lM23 * rM32);
        result.SecondRow.aaxc = (lM21 * rM13) + (lM22 * rM23) + (lM23 * rM33);
    }
    public static Matrix2x3 Multiply(Matrix2x3 left, Matrix3x32 right)
    {
        Matrix2x3 result;
        WriteMultiplied(ref left, ref right, out result);
        return result;
    }
    /// <summary>
    /// Same row-by-column rule with a three-row, four-column right operand, producing two rows of
    /// four components (clnt, clnu, clnv, clnw) in a Matrix4Pair.
    /// </summary>
    public static void WriteTransformMatrix(ref Matrix2x3 left, ref Matrix3x4 right, out Matrix4Pair result)
    {
        double lM11 = left.FirstRow.aaxa; double lM12 = left.FirstRow.aaxb; double lM13 = left.FirstRow.aaxc;
        double lM21 = left.SecondRow.aaxa; double lM22 = left.SecondRow.aaxb; double lM23 = left.SecondRow.aaxc;
        double rM11 = right.dtnq.bnle; double rM12 = right.dtnq.bnlf; double rM13 = right.dtnq.bnlg; double rM14 = right.dtnq.bnlh;
        double rM21 = right.dtnr.bnle; double rM22 = right.dtnr.bnlf; double rM23 = right.dtnr.bnlg; double rM24 = right.dtnr.bnlh;
        double rM31 = right.dtns.bnle; double rM32 = right.dtns.bnlf; double rM33 = right.dtns.bnlg; double rM34 = right.dtns.bnlh;
        result.FirstRow.clnt = (lM11 * rM11) + (lM12 * rM21) + (lM13 * rM31);
        result.FirstRow.clnu = (lM11 * rM12) + (lM12 * rM22) + (lM13 * rM32);
        result.FirstRow.clnv = (lM11 * rM13) + (lM12 * rM23) + (lM13 * rM33);
        result.FirstRow.clnw = (lM11 * rM14) + (lM12 * rM24) + (lM13 * rM34);
        result.SecondRow.clnt = (lM21 * rM11) + (lM22 * rM21) + (lM23 * rM31);
        result.SecondRow.clnu = (lM21 * rM12) + (lM22 * rM22) + (lM23 * rM32);
        result.SecondRow.clnv = (lM21 * rM13) + (lM22 * rM23) + (lM23 * rM33);
        result.SecondRow.clnw = (lM21 * rM14) + (lM22 * rM24) + (lM23 * rM34);
    }
    public static Matrix4Pair TransformMatrix(Matrix2x3 left, Matrix3x4 right)
    {
        Matrix4Pair result;
        WriteTransformMatrix(ref left, ref right, out result);
        return result;
    }
    /// <summary>
    /// Entry-wise sum; each result entry reads only the matching inputs, so result may alias either
    /// one.
    /// </summary>
    public static void WriteSum(ref Matrix2x3 left, ref Matrix2x3 right, out Matrix2x3 result)
    {
        result.FirstRow.aaxa = left.FirstRow.aaxa + right.FirstRow.aaxa;
        result.FirstRow.aaxb = left.FirstRow.aaxb + right.FirstRow.aaxb;
        result.FirstRow.aaxc = left.FirstRow.aaxc + right.FirstRow.aaxc;
        result.SecondRow.aaxa = left.SecondRow.aaxa + right.SecondRow.aaxa;
        result.SecondRow.aaxb = left.SecondRow.aaxb + right.SecondRow.aaxb;
        result.SecondRow.aaxc = left.SecondRow.aaxc + right.SecondRow.aaxc;
    }
    public static Matrix2x3 Add(Matrix2x3 left, Matrix2x3 right)
    {
        Matrix2x3 result;
        WriteSum(ref left, ref right, out result);
        return result;
    }
    /// <summary>
    /// Entry-wise left minus right, so operand order matters: swapping a nonzero pair flips every
    /// sign of the result.
    /// </summary>
    public static void WriteDifference(ref Matrix2x3 left, ref Matrix2x3 right, out Matrix2x3 result)
    {
        result.FirstRow.aaxa = left.FirstRow.aaxa - right.FirstRow.aaxa;
        result.FirstRow.aaxb = left.FirstRow.aaxb - right.FirstRow.aaxb;
        result.FirstRow.aaxc = left.FirstRow.aaxc - right.FirstRow.aaxc;
        result.SecondRow.aaxa = left.SecondRow.aaxa - right.SecondRow.aaxa;
        result.SecondRow.aaxb = left.SecondRow.aaxb - right.SecondRow.aaxb;
        result.SecondRow.aaxc = left.SecondRow.aaxc - right.SecondRow.aaxc;
    }
    public static Matrix2x3 Subtract(Matrix2x3 left, Matrix2x3 right)
    {
        Matrix2x3 result;
        WriteDifference(ref left, ref right, out result);
        return result;
    }
    /// <summary>
    /// Transpose: column k of transform becomes res.Row k, with bebu from FirstRow and bebv from
    /// SecondRow. Rows (1,2,3) and (4,5,6) become (1,4), (2,5) and (3,6).
    /// </summary>
    public static void WriteColumns(ref Matrix2x3 transform, out Matrix3x2 res)
    {
        res.Row0.bebu = transform.FirstRow.aaxa;
        res.Row0.bebv = transform.SecondRow.aaxa;
        res.Row1.bebu = transform.FirstRow.aaxb;
        res.Row1.bebv = transform.SecondRow.aaxb;
        res.Row2.bebu = transform.FirstRow.aaxc;
        res.Row2.bebv = transform.SecondRow.aaxc;
    }
    public static Matrix3x2 ToColumns(Matrix2x3 mat)
    {
        Matrix3x2 result;
        WriteColumns(ref mat, out result);
        return result;
    }
    /// <summary>
    /// Scalar multiplication is defined on both sides and both call Scale, so 2 * m equals m * 2.
    /// </summary>
    public static Matrix2x3 operator *(double left, Matrix2x3 right) { return Scale(right, left); }
    public static Matrix2x3 operator *(Matrix2x3 left, double right) { return Scale(left, right); }
    /// <summary>
    /// The product is chosen by the right operand's type: a Matrix3x22 gives a Matrix2x22, a
    /// Matrix3x32 a Matrix2x3 and a Matrix3x4 a Matrix4Pair.
    /// </summary>
    public static Matrix2x22 operator *(Matrix2x3 left, Matrix3x22 right) { return TransformPoints(left, right); }
    public static Matrix2x3 operator *(Matrix2x3 left, Matrix3x32 right) { return Multiply(left, right); }
    public static Matrix4Pair operator *(Matrix2x3 left, Matrix3x4 right) { return TransformMatrix(left, right); }
    public static Matrix2x3 operator +(Matrix2x3 left, Matrix2x3 right) { return Add(left, right); }
    public static Matrix2x3 operator -(Matrix2x3 left, Matrix2x3 right) { return Subtract(left, right); }
    #region Comparisons overrides
    /// <summary>
    /// Equality compares both rows with Vector32's own == operator, through Equals(Matrix2x3).
    /// </summary>
    public static bool operator ==(Matrix2x3 left, Matrix2x3 right)
    {
        return left.Equals(right);
    }
    public static bool operator !=(Matrix2x3 left, Matrix2x3 right)
    {
        return !left.Equals(right);
    }
    public override string ToString()
    { return String.Format("[Row0={0}, Row1={1}]", FirstRow, SecondRow); }
    /// <summary>
    /// Multiplication binds tighter than XOR, so this is (FirstRow hash * 397) ^ SecondRow hash.
    /// unchecked lets the product wrap on overflow instead of throwing.
    /// </summary>
    public override int GetHashCode()
    { unchecked { return FirstRow.GetHashCode() * 397 ^ SecondRow.GetHashCode(); } }
    /// <summary>
    /// Anything that is not a boxed Matrix2x3, including null, is unequal; otherwise the value is
    /// unboxed and compared row by row.
    /// </summary>
    public override bool Equals(object other)
    {
        if (!(other is Matrix2x3)) return false;
        return Equals((Matrix2x3)other);
    }
	#endregion Comparisons overrides
	#region Comparisons IEquatable
	public bool Equals(Matrix2x3 other)
	{ return FirstRow == other.FirstRow && SecondRow == other.SecondRow; }
    #endregion
}
