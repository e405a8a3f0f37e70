using System;
using System.Diagnostics;

/// <summary>
/// Represents a 3x2 matrix describing an affine transformation.
/// </summary>
internal struct Matrix3x2 : IEquatable<Matrix3x2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Point2D Row0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Point2D Row1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Point2D Row2;

    public Matrix3x2(Point2D left, Point2D right, Point2D translate)
    {
        Row0 = left;
        Row1 = right;
        Row2 = translate;
    }

    public Matrix3x2(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
    {
        Row0 = new Point2D(m11, m12);
        Row1 = new Point2D(m21, m22);
        Row2 = new Point2D(offsetX, offsetY);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Matrix3x2 Empty = new Matrix3x2(Point2D.beby, Point2D.beby, Point2D.beby);

    /// <summary>
    /// Gets the first column as a vector.
    /// </summary>
    public Vector32 GetFirstVector()
    {
        return new Vector32(Row0.bebu, Row1.bebu, Row2.bebu);
    }

    /// <summary>
    /// Sets the first column from a vector.
    /// </summary>
    public void SetFirstVector(Vector32 value)
    {
        Row0.bebu = value.aaxa;
        Row1.bebu = value.aaxb;
        Row2.bebu = value.aaxc;
    }

    /// <summary>
    /// Gets the second column as a vector.
    /// </summary>
    public Vector32 GetSecondVector()
    {
        return new Vector32(Row0.bebv, Row1.bebv, Row2.bebv);
    }

    /// <summary>
    /// Sets the second column from a vector.
    /// </summary>
    public void SetSecondVector(Vector32 value)
    {
        Row0.bebv = value.aaxa;
        Row1.bebv = value.aaxb;
        Row2.bebv = value.aaxc;
    }

    public double GetM11()
    {
        return Row0.bebu;
    }

    public void SetM11(double value)
    {
        Row0.bebu = value;
    }

    public double GetM12()
    {
        return Row0.bebv;
    }

    public void SetM12(double value)
    {
        Row0.bebv = value;
    }

    public double GetM21()
    {
        return Row1.bebu;
    }

    public void SetM21(double value)
    {
        Row1.bebu = value;
    }

    public double GetM22()
    {
        return Row1.bebv;
    }

    public void SetM22(double value)
    {
        Row1.bebv = value;
    }

    /// <summary>
    /// Gets the left component of the translation (dx) vector.
    /// </summary>
    public double GetM31()
    {
        return Row2.bebu;
    }

    /// <summary>
    /// Sets the left component of the translation (dx) vector.
    /// </summary>
    public void SetM31(double value)
    {
        Row2.bebu = value;
    }

    /// <summary>
    /// Gets the right component of the translation (dy) vector.
    /// </summary>
    public double GetM32()
    {
        return Row2.bebv;
    }

    /// <summary>
    /// Sets the right component of the translation (dy) vector.
    /// </summary>
    public void SetM32(double value)
    {
        Row2.bebv = value;
    }

    /// <summary>
    /// Gets the diagonal elements (M11, M22).
    /// </summary>
    public Point2D GetDiagonalPair()
    {
        return new Point2D(Row0.bebu, Row1.bebv);
    }

    /// <summary>
    /// Sets the diagonal elements (M11, M22).
    /// </summary>
    public void SetDiagonalPair(Point2D value)
    {
        Row0.bebu = value.bebu;
        Row1.bebv = value.bebv;
    }

    /// <summary>
    /// Gets the sum of the diagonal elements.
    /// </summary>
    public double GetTrace()
    {
        return Row0.bebu + Row1.bebv;
    }

    /// <summary>
    /// Gets or sets a vector element.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double this[int vector, int component]
    {
        get
        {
            switch (vector)
            {
                case 0: return Row0[component];
                case 1: return Row1[component];
                case 2: return Row2[component];

                default: throw new IndexOutOfRangeException("Invalid row index (" + vector + ") or component index (" + component + ") supplied!");
            }
        }

        set
        {
            switch (vector)
            {
                case 0: Row0[component] = value; return;
                case 1: Row1[component] = value; return;
                case 2: Row2[component] = value; return;

                default: throw new IndexOutOfRangeException("Invalid row index (" + vector + ") or component index (" + component + ") supplied!");
            }
        }
    }

    /// <summary>
    /// Creates a rotation matrix.
    /// </summary>
    /// <param name="angle">Angle in radians.</param>
    /// <param name="result">Out parameter.</param>
    public static void FillRotation(double angle, out Matrix3x2 result)
    {
        // Row vectors: point (1,0) rotated by pi/2 gives (cos, sin) = (0,1), a counter-clockwise
        // turn in a y-up system.
        double cos = Math.Cos(angle);
        double sin = Math.Sin(angle);

        result.Row0.bebu = cos;
        result.Row0.bebv = sin;
        result.Row1.bebu = -sin;
        result.Row1.bebv = cos;
        // Rotation and scale helpers set the translation row to zero, so they never move the
        // origin.
        result.Row2.bebu = 0;
        result.Row2.bebv = 0;
    }

    /// <summary>
    /// Creates a rotation matrix.
    /// </summary>
    /// <param name="angle">Angle in radians.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x2 CreateRotation(double angle)
    {
        FillRotation(angle, out Matrix3x2 result);
        return result;
    }

    /// <summary>
    /// Uniform factor "scale matrix" constructor.
    /// </summary>
    /// <param name="scale">Scale.</param>
    /// <param name="result">Out parameter.</param>
    public static void FillScale(double scale, out Matrix3x2 result)
    {
        result.Row0.bebu = scale;
        result.Row0.bebv = 0;
        result.Row1.bebu = 0;
        result.Row1.bebv = scale;
        result.Row2.bebu = 0;
        result.Row2.bebv = 0;
    }

    /// <summary>
    /// Uniform factor "scale matrix" constructor.
    /// </summary>
    /// <param name="scale">Scale.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x2 CreateScale(double scale)
    {
        FillScale(scale, out Matrix3x2 result);
        return result;
    }

    /// <summary>
    /// Non-uniform "scale matrix" constructor.
    /// </summary>
    /// <param name="scale">Scale vector.</param>
    /// <param name="result">Out parameter.</param>
    public static void FillDiagonal(Point2D scale, out Matrix3x2 result)
    {
        result.Row0.bebu = scale.bebu;
        result.Row0.bebv = 0;
        result.Row1.bebu = 0;
        result.Row1.bebv = scale.bebv;
        result.Row2.bebu = 0;
        result.Row2.bebv = 0;
    }

    /// <summary>
    /// Non-uniform "scale matrix" constructor.
    /// </summary>
    /// <param name="scale">Scale vector.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x2 CreateDiagonal(Point2D scale)
    {
        FillDiagonal(scale, out Matrix3x2 result);
        return result;
    }

    /// <summary>
    /// Non-uniform "scale matrix" constructor.
    /// </summary>
    /// <param name="x">Scale component applied to the left vector.</param>
    /// <param name="y">Scale component applied to the right vector.</param>
    /// <param name="result">Out parameter.</param>
    public static void FillDiagonalXY(double x, double y, out Matrix3x2 result)
    {
        result.Row0.bebu = x;
        result.Row0.bebv = 0;
        result.Row1.bebu = 0;
        result.Row1.bebv = y;
        result.Row2.bebu = 0;
        result.Row2.bebv = 0;
    }

    /// <summary>
    /// Non-uniform "scale matrix" constructor.
    /// </summary>
    /// <param name="x">Scale component applied to the left vector.</param>
    /// <param name="y">Scale component applied to the right vector.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x2 CreateDiagonalXY(double x, double y)
    {
        FillDiagonalXY(x, y, out Matrix3x2 result);
        return result;
    }

    /// <summary>
    /// Multiply left by a uniform scale.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right scale.</param>
    /// <param name="result">Out parameter.</param>
    public static void FillScaled(ref Matrix3x2 left, double right, out Matrix3x2 result)
    {
        // The translation row is scaled as well, so the offset changes together with the linear
        // part.
        result.Row0.bebu = left.Row0.bebu * right;
        result.Row0.bebv = left.Row0.bebv * right;
        result.Row1.bebu = left.Row1.bebu * right;
        result.Row1.bebv = left.Row1.bebv * right;
        result.Row2.bebu = left.Row2.bebu * right;
        result.Row2.bebv = left.Row2.bebv * right;
    }

    /// <summary>
    /// Multiply left by a uniform scale.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right scale.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x2 Scale(Matrix3x2 left, double right)
    {
        FillScaled(ref left, right, out Matrix3x2 result);
        return result;
    }

    /// <summary>
    /// Multiply left by a 2x2 matrix.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <param name="result">Out parameter.</param>
    public static void FillMultiplied(ref Matrix3x2 left, ref Matrix2x22 right, out Matrix3x2 result)
    {
        // Every element is copied to a local before writing, so the result stays correct when it
        // refers to the same storage as an input.
        double l0 = left.Row0.bebu;
        double l1 = left.Row0.bebv;
        double l2 = left.Row1.bebu;
        double l3 = left.Row1.bebv;
        double l4 = left.Row2.bebu;
        double l5 = left.Row2.bebv;
        double r0 = right.ctid.bebu;
        double r1 = right.ctid.bebv;
        double r2 = right.ctie.bebu;
        double r3 = right.ctie.bebv;

        result.Row0.bebu = l0 * r0 + l1 * r2;
        result.Row0.bebv = l0 * r1 + l1 * r3;
        result.Row1.bebu = l2 * r0 + l3 * r2;
        result.Row1.bebv = l2 * r1 + l3 * r3;
        // The translation row is multiplied by the 2x2 matrix too, which rotates and scales the
        // offset.
        result.Row2.bebu = l4 * r0 + l5 * r2;
        result.Row2.bebv = l4 * r1 + l5 * r3;
    }

    /// <summary>
    /// Multiply left by a 2x2 matrix.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x2 Multiply(Matrix3x2 left, Matrix2x22 right)
    {
        FillMultiplied(ref left, ref right, out Matrix3x2 result);
        return result;
    }

    /// <summary>
    /// Multiply left by right.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <param name="result">Out parameter.</param>
    public static void FillTransformed(ref Matrix3x2 left, ref Matrix2x3 right, out Matrix3x3 result)
    {
        // Outer rows times a 2x3 matrix give a 3x3 result; row k of the result is row k of this
        // matrix times that 2x3 matrix.
        double l0 = left.Row0.bebu;
        double l1 = left.Row0.bebv;
        double l2 = left.Row1.bebu;
        double l3 = left.Row1.bebv;
        double l4 = left.Row2.bebu;
        double l5 = left.Row2.bebv;
        double r0 = right.FirstRow.aaxa;
        double r1 = right.FirstRow.aaxb;
        double r2 = right.FirstRow.aaxc;
        double r3 = right.SecondRow.aaxa;
        double r4 = right.SecondRow.aaxb;
        double r5 = right.SecondRow.aaxc;

        result.bndu.aaxa = l0 * r0 + l1 * r3;
        result.bndu.aaxb = l0 * r1 + l1 * r4;
        result.bndu.aaxc = l0 * r2 + l1 * r5;
        result.bndv.aaxa = l2 * r0 + l3 * r3;
        result.bndv.aaxb = l2 * r1 + l3 * r4;
        result.bndv.aaxc = l2 * r2 + l3 * r5;
        result.bndw.aaxa = l4 * r0 + l5 * r3;
        result.bndw.aaxb = l4 * r1 + l5 * r4;
        result.bndw.aaxc = l4 * r2 + l5 * r5;
    }

    /// <summary>
    /// Multiply left by right.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x3 Transform(Matrix3x2 left, Matrix2x3 right)
    {
        FillTransformed(ref left, ref right, out Matrix3x3 result);
        return result;
    }

    /// <summary>
    /// Multiply left by right.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <param name="result">Out parameter.</param>
    public static void FillProjected(ref Matrix3x2 left, ref Matrix4Pair right, out Transform3D result)
    {
        // Same pattern with 4 columns: every one of the three rows becomes a 4-component row of
        // the result.
        double l0 = left.Row0.bebu;
        double l1 = left.Row0.bebv;
        double l2 = left.Row1.bebu;
        double l3 = left.Row1.bebv;
        double l4 = left.Row2.bebu;
        double l5 = left.Row2.bebv;
        double r0 = right.FirstRow.clnt;
        double r1 = right.FirstRow.clnu;
        double r2 = right.FirstRow.clnv;
        double r3 = right.FirstRow.clnw;
        double r4 = right.SecondRow.clnt;
        double r5 = right.SecondRow.clnu;
        double r6 = right.SecondRow.clnv;
        double r7 = right.SecondRow.clnw;

        result.Row0.clnt = l0 * r0 + l1 * r4;
        result.Row0.clnu = l0 * r1 + l1 * r5;
        result.Row0.clnv = l0 * r2 + l1 * r6;
        result.Row0.clnw = l0 * r3 + l1 * r7;
        result.Row1.clnt = l2 * r0 + l3 * r4;
        result.Row1.clnu = l2 * r1 + l3 * r5;
        result.Row1.clnv = l2 * r2 + l3 * r6;
        result.Row1.clnw = l2 * r3 + l3 * r7;
        result.embr.clnt = l4 * r0 + l5 * r4;
        result.embr.clnu = l4 * r1 + l5 * r5;
        result.embr.clnv = l4 * r2 + l5 * r6;
        result.embr.clnw = l4 * r3 + l5 * r7;
    }

    /// <summary>
    /// Multiply left by right.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <returns>Resulting matrix.</returns>
    public static Transform3D Project(Matrix3x2 left, Matrix4Pair right)
    {
        FillProjected(ref left, ref right, out Transform3D result);
        return result;
    }

    /// <summary>
    /// Add two affine transformations.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <param name="result">Out parameter.</param>
    public static void FillSum(ref Matrix3x2 left, ref Matrix3x2 right, out Matrix3x2 result)
    {
        // Adds the elements one by one, the translation row included; the sum of two affine maps
        // is not their composition.
        result.Row0.bebu = left.Row0.bebu + right.Row0.bebu;
        result.Row0.bebv = left.Row0.bebv + right.Row0.bebv;
        result.Row1.bebu = left.Row1.bebu + right.Row1.bebu;
        result.Row1.bebv = left.Row1.bebv + right.Row1.bebv;
        result.Row2.bebu = left.Row2.bebu + right.Row2.bebu;
        result.Row2.bebv = left.Row2.bebv + right.Row2.bebv;
    }

    /// <summary>
    /// Add two affine transformations.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x2 Add(Matrix3x2 left, Matrix3x2 right)
    {
        FillSum(ref left, ref right, out Matrix3x2 result);
        return result;
    }

    /// <summary>
    /// Subtract two affine transformations.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <param name="result">Out parameter.</param>
    public static void FillDifference(ref Matrix3x2 left, ref Matrix3x2 right, out Matrix3x2 result)
    {
        result.Row0.bebu = left.Row0.bebu - right.Row0.bebu;
        result.Row0.bebv = left.Row0.bebv - right.Row0.bebv;
        result.Row1.bebu = left.Row1.bebu - right.Row1.bebu;
        result.Row1.bebv = left.Row1.bebv - right.Row1.bebv;
        result.Row2.bebu = left.Row2.bebu - right.Row2.bebu;
        result.Row2.bebv = left.Row2.bebv - right.Row2.bebv;
    }

    /// <summary>
    /// Subtract two affine transformations.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x2 Subtract(Matrix3x2 left, Matrix3x2 right)
    {
        FillDifference(ref left, ref right, out Matrix3x2 result);
        return result;
    }

    /// <summary>
    /// Writes the transposed matrix into a 2x3 matrix.
    /// </summary>
    /// <param name="transformation">Affine transformation.</param>
    /// <param name="projection">Out parameter.</param>
    public static void FillPairs(ref Matrix3x2 transformation, out Matrix2x3 projection)
    {
        // Transpose: the first components of all three rows become the first row of the 2x3
        // matrix, and the second components become the second row.
        projection.FirstRow.aaxa = transformation.Row0.bebu;
        projection.FirstRow.aaxb = transformation.Row1.bebu;
        projection.FirstRow.aaxc = transformation.Row2.bebu;
        projection.SecondRow.aaxa = transformation.Row0.bebv;
        projection.SecondRow.aaxb = transformation.Row1.bebv;
        projection.SecondRow.aaxc = transformation.Row2.bebv;
    }

    /// <summary>
    /// Writes the transposed matrix into a 2x3 matrix.
    /// </summary>
    /// <param name="transformation">Affine transformation.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix2x3 ToPairs(Matrix3x2 transformation)
    {
        FillPairs(ref transformation, out Matrix2x3 result);
        return result;
    }

    /// <summary>
    /// Multiply transformation by a uniform scale.
    /// </summary>
    /// <param name="transformation">Affine transformation.</param>
    /// <param name="scale">Scale.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x2 operator *(double scale, Matrix3x2 transformation)
    {
        return Scale(transformation, scale);
    }

    /// <summary>
    /// Multiply transformation by a uniform scale.
    /// </summary>
    /// <param name="transformation">Affine transformation.</param>
    /// <param name="scale">Scale.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x2 operator *(Matrix3x2 transformation, double scale)
    {
        return Scale(transformation, scale);
    }

    /// <summary>
    /// Multiply transformation by a 2x2 matrix.
    /// </summary>
    /// <param name="transformation">Affine transformation.</param>
    /// <param name="rotationTranslation">2x2 matrix.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x2 operator *(Matrix3x2 transformation, Matrix2x22 rotationTranslation)
    {
        return Multiply(transformation, rotationTranslation);
    }

    /// <summary>
    /// Multiply transformation by a 2x3 matrix.
    /// </summary>
    /// <param name="transformation">Affine transformation.</param>
    /// <param name="projection">2x3 matrix.</param>
    /// <returns>Resulting matrix.</returns>
    public static Matrix3x3 operator *(Matrix3x2 transformation, Matrix2x3 projection)
    {
        return Transform(transformation, projection);
    }

    /// <summary>
    /// Multiply transformation by a 2x4 matrix.
    /// </summary>
    /// <param name="transformation">Affine transformation.</param>
    /// <param name="projection">2x4 matrix.</param>
    /// <returns>Resulting matrix.</returns>
    public static Transform3D operator *(Matrix3x2 transformation, Matrix4Pair projection)
    {
        return Project(transformation, projection);
    }

    /// <summary>
    /// Add two matrices together.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <returns>Result of operation.</returns>
    public static Matrix3x2 operator +(Matrix3x2 left, Matrix3x2 right)
    {
        return Add(left, right);
    }

    /// <summary>
    /// Subtracts two matrices.
    /// </summary>
    /// <param name="left">Left matrix.</param>
    /// <param name="right">Right matrix.</param>
    /// <returns>Result of operation.</returns>
    public static Matrix3x2 operator -(Matrix3x2 left, Matrix3x2 right)
    {
        return Subtract(left, right);
    }

    /// <summary>
    /// Compares two matrices for equality.
    /// </summary>
    /// <param name="left">First matrix.</param>
    /// <param name="right">Second matrix.</param>
    /// <returns>True if left equals right; false otherwise.</returns>
    public static bool operator ==(Matrix3x2 left, Matrix3x2 right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Compares two matrices for inequality.
    /// </summary>
    /// <param name="left">First matrix.</param>
    /// <param name="right">Second matrix.</param>
    /// <returns>True if left does not equal right; false otherwise.</returns>
    public static bool operator !=(Matrix3x2 left, Matrix3x2 right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Returns a string that represents this instance.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return string.Format("{{{0}, {1}, {2}}}", Row0, Row1, Row2);
    }

    /// <summary>
    /// Returns the hashcode for this instance.
    /// </summary>
    /// <returns>A System.Int32 containing the hashcode for this instance.</returns>
    public override int GetHashCode()
    {
        int result = Row0.GetHashCode();
        // Combines the row hashes with multiplier 397 so that the same rows in a different order
        // give different hashes.
        result = 397 * result ^ Row1.GetHashCode();
        result = 397 * result ^ Row2.GetHashCode();
        return result;
    }

    /// <summary>
    /// Indicates whether this instance and a specified object are equal.
    /// </summary>
    /// <param name="obj">The object to compare to.</param>
    /// <returns>True if obj is a matrix with identical components; false otherwise.</returns>
    public override bool Equals(object obj)
    {
        if (!(obj is Matrix3x2))
        {
            return false;
        }

        return Equals((Matrix3x2)obj);
    }

    /// <summary>
    /// Indicates whether this instance and a specified matrix are equal.
    /// </summary>
    /// <param name="other">The matrix to compare to.</param>
    /// <returns>True if both instances have identical components; false otherwise.</returns>
    public bool Equals(Matrix3x2 other)
    {
        // Compares components exactly through Point2D equality, with no tolerance for rounding
        // differences.
        return (Row0 == other.Row0) &&
               (Row1 == other.Row1) &&
               (Row2 == other.Row2);
    }
}
