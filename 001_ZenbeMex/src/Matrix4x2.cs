/*
 * Holds a 4-row, 2-column float matrix whose rows are public Vector2 fields, and provides element
 * access, factories, arithmetic and equality for it. Each operation is done by a static method
 * with ref inputs and an out result. A by-value overload and an operator only wrap that method.
 * Products multiply on the right by operands with two rows (a Matrix2x2, Row0 and Row1 of an
 * AffineMatrix, or a Matrix2x4) and give a 4x2, a Matrix4x3 or a Matrix4x42. The rotation and
 * scale factories fill only the first two rows and zero the third and fourth.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Mutable value type: copies are independent, so setters and field writes change only the variable
/// they are applied to.
/// </summary>
internal struct Matrix4x2 : IEquatable<Matrix4x2>
{
    /// <summary>
    /// Rows are public fields, so single elements such as m.FirstRow.X can be written directly; the
    /// attribute hides them from debugger variable windows.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 FirstRow;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 SecondRow;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 ThirdRow;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 FourthRow;

    /// <summary>
    /// Rows are taken in order from top to bottom.
    /// </summary>
    public Matrix4x2(Vector2 firstRow, Vector2 secondRow, Vector2 thirdRow, Vector2 fourthRow)
    {
        this.FirstRow = firstRow;
        this.SecondRow = secondRow;
        this.ThirdRow = thirdRow;
        this.FourthRow = fourthRow;
    }

    /// <summary>
    /// Arguments are in row-major order: m11 and m12 form the first row, and m41 and m42 the last.
    /// </summary>
    public Matrix4x2(float m11, float m12, float m21, float m22, float m31, float m32, float m41, float m42)
    {
        this.FirstRow = new Vector2(m11, m12);
        this.SecondRow = new Vector2(m21, m22);
        this.ThirdRow = new Vector2(m31, m32);
        this.FourthRow = new Vector2(m41, m42);
    }

    /// <summary>
    /// Because Zero is static readonly, its fields cannot be assigned, and mutating methods such as
    /// SetFirstX run on a defensive copy, so it stays all zero.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Matrix4x2 Zero = new Matrix4x2(Vector2.Zero, Vector2.Zero, Vector2.Zero, Vector2.Zero);

    /// <summary>
    /// Returns the first column, the X of rows one to four, in the order bnle, bnlf, bnlg, bnlh.
    /// </summary>
    public Vector42 GetXComponents()
    {
        return new Vector42(this.FirstRow.X, this.SecondRow.X, this.ThirdRow.X, this.FourthRow.X);
    }

    /// <summary>
    /// Writes bnle through bnlh into the X of rows one to four, reversing GetXComponents.
    /// </summary>
    public void SetXComponents(Vector42 value)
    {
        this.FirstRow.X = value.bnle;
        this.SecondRow.X = value.bnlf;
        this.ThirdRow.X = value.bnlg;
        this.FourthRow.X = value.bnlh;
    }

    /// <summary>
    /// Like GetXComponents, but for the second column.
    /// </summary>
    public Vector42 GetYComponents()
    {
        return new Vector42(this.FirstRow.Y, this.SecondRow.Y, this.ThirdRow.Y, this.FourthRow.Y);
    }

    public void SetYComponents(Vector42 value)
    {
        this.FirstRow.Y = value.bnle;
        this.SecondRow.Y = value.bnlf;
        this.ThirdRow.Y = value.bnlg;
        this.FourthRow.Y = value.bnlh;
    }

    /// <summary>
    /// Each single-element accessor touches only one component of one row.
    /// </summary>
    public float GetFirstX()
    {
        return this.FirstRow.X;
    }

    public void SetFirstX(float value)
    {
        this.FirstRow.X = value;
    }

    public float GetFirstY()
    {
        return this.FirstRow.Y;
    }

    public void SetFirstY(float value)
    {
        this.FirstRow.Y = value;
    }

    public float GetSecondX()
    {
        return this.SecondRow.X;
    }

    public void SetSecondX(float value)
    {
        this.SecondRow.X = value;
    }

    public float GetSecondY()
    {
        return this.SecondRow.Y;
    }

    public void SetSecondY(float value)
    {
        this.SecondRow.Y = value;
    }

    public float GetThirdX()
    {
        return this.ThirdRow.X;
    }

    public void SetThirdX(float value)
    {
        this.ThirdRow.X = value;
    }

    public float GetThirdY()
    {
        return this.ThirdRow.Y;
    }

    public void SetThirdY(float value)
    {
        this.ThirdRow.Y = value;
    }

    public float GetFourthX()
    {
        return this.FourthRow.X;
    }

    public void SetFourthX(float value)
    {
        this.FourthRow.X = value;
    }

    public float GetFourthY()
    {
        return this.FourthRow.Y;
    }

    public void SetFourthY(float value)
    {
        this.FourthRow.Y = value;
    }

    /// <summary>
    /// Reads only the top 2x2 block, giving (m11, m22); rows three and four are ignored.
    /// </summary>
    public Vector2 GetMainDiagonal()
    {
        return new Vector2(this.FirstRow.X, this.SecondRow.Y);
    }

    public void SetMainDiagonal(Vector2 value)
    {
        this.FirstRow.X = value.X;
        this.SecondRow.Y = value.Y;
    }

    /// <summary>
    /// Only m11 and m22 are summed; for a matrix from CreateRotation(a) this gives 2·cos a.
    /// </summary>
    public float Trace()
    {
        return this.FirstRow.X + this.SecondRow.Y;
    }

    /// <summary>
    /// A row of 0 to 3 selects the row, and the column is passed on to that row's Vector2 indexer.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float this[int row, int column]
    {
        get
        {
            if (row == 0)
                return this.FirstRow[column];
            if (row == 1)
                return this.SecondRow[column];
            if (row == 2)
                return this.ThirdRow[column];
            if (row == 3)
                return this.FourthRow[column];
            // A row outside 0 to 3 throws IndexOutOfRangeException naming both indices, whatever
            // the column.
            throw new IndexOutOfRangeException("You tried to access this matrix at: (" + (object)row + ", " + (object)column + ")");
        }
        set
        {
            if (row == 0)
            {
                this.FirstRow[column] = value;
            }
            else if (row == 1)
            {
                this.SecondRow[column] = value;
            }
            else if (row == 2)
            {
                this.ThirdRow[column] = value;
            }
            else
            {
                // A row outside 0 to 3 throws before anything is written.
                if (row != 3)
                    throw new IndexOutOfRangeException("You tried to set this matrix at: (" + (object)row + ", " + (object)column + ")");
                this.FourthRow[column] = value;
            }
        }
    }

    /// <summary>
    /// The angle is in radians, as Math.Cos and Math.Sin take it. The rows become (cos, sin),
    /// (−sin, cos), 0, 0, so π/2 gives first row about (0, 1) and second about (−1, 0). Values are
    /// computed in double and cast to float, so they are only close to exact.
    /// </summary>
    public static void FromRotation(float angle, out Matrix4x2 result)
    {
        float cosine = (float)Math.Cos((double)angle), sine = (float)Math.Sin((double)angle);
        result.FirstRow.X = cosine;
        result.FirstRow.Y = sine;
        result.SecondRow.X = -sine;
        result.SecondRow.Y = cosine;
        result.ThirdRow.X = 0.0f;
        result.ThirdRow.Y = 0.0f;
        result.FourthRow.X = 0.0f;
        result.FourthRow.Y = 0.0f;
    }

    /// <summary>
    /// Wraps FromRotation and returns the result by value; the Create methods below do the same for
    /// their From methods.
    /// </summary>
    public static Matrix4x2 CreateRotation(float angle)
    {
        Matrix4x2 result;
        Matrix4x2.FromRotation(angle, out result);
        return result;
    }

    /// <summary>
    /// Puts scale on m11 and m22 and zero on every other element.
    /// </summary>
    public static void FromScale(float scale, out Matrix4x2 result)
    {
        result.FirstRow.X = scale;
        result.FirstRow.Y = 0.0f;
        result.SecondRow.X = 0.0f;
        result.SecondRow.Y = scale;
        result.ThirdRow.X = 0.0f;
        result.ThirdRow.Y = 0.0f;
        result.FourthRow.X = 0.0f;
        result.FourthRow.Y = 0.0f;
    }

    public static Matrix4x2 CreateScale(float scale)
    {
        Matrix4x2 result;
        Matrix4x2.FromScale(scale, out result);
        return result;
    }

    /// <summary>
    /// Like FromScale, but with scale.X on m11 and scale.Y on m22.
    /// </summary>
    public static void FromScaleVector(Vector2 scale, out Matrix4x2 result)
    {
        result.FirstRow.X = scale.X;
        result.FirstRow.Y = 0.0f;
        result.SecondRow.X = 0.0f;
        result.SecondRow.Y = scale.Y;
        result.ThirdRow.X = 0.0f;
        result.ThirdRow.Y = 0.0f;
        result.FourthRow.X = 0.0f;
        result.FourthRow.Y = 0.0f;
    }

    public static Matrix4x2 CreateScaleVector(Vector2 scale)
    {
        Matrix4x2 result;
        Matrix4x2.FromScaleVector(scale, out result);
        return result;
    }

    /// <summary>
    /// Same as FromScaleVector, with the two factors passed separately.
    /// </summary>
    public static void FromScaleXY(float scaleX, float scaleY, out Matrix4x2 result)
    {
        result.FirstRow.X = scaleX;
        result.FirstRow.Y = 0.0f;
        result.SecondRow.X = 0.0f;
        result.SecondRow.Y = scaleY;
        result.ThirdRow.X = 0.0f;
        result.ThirdRow.Y = 0.0f;
        result.FourthRow.X = 0.0f;
        result.FourthRow.Y = 0.0f;
    }

    public static Matrix4x2 CreateScaleXY(float scaleX, float scaleY)
    {
        Matrix4x2 result;
        Matrix4x2.FromScaleXY(scaleX, scaleY, out result);
        return result;
    }

    /// <summary>
    /// Each result element depends only on the same element of matrix, so one variable may be
    /// passed as both matrix and result.
    /// </summary>
    public static void ScaleMatrix(ref Matrix4x2 matrix, float scale, out Matrix4x2 result)
    {
        result.FirstRow.X = matrix.FirstRow.X * scale;
        result.FirstRow.Y = matrix.FirstRow.Y * scale;
        result.SecondRow.X = matrix.SecondRow.X * scale;
        result.SecondRow.Y = matrix.SecondRow.Y * scale;
        result.ThirdRow.X = matrix.ThirdRow.X * scale;
        result.ThirdRow.Y = matrix.ThirdRow.Y * scale;
        result.FourthRow.X = matrix.FourthRow.X * scale;
        result.FourthRow.Y = matrix.FourthRow.Y * scale;
    }

    public static Matrix4x2 Scale(Matrix4x2 matrix, float scale)
    {
        Matrix4x2 result;
        Matrix4x2.ScaleMatrix(ref matrix, scale, out result);
        return result;
    }

    /// <summary>
    /// Row-major product (4x2)·(2x2) that reads bzgk as the transform's first row and bzgl as its
    /// second. All inputs are copied to locals before result is written, so matrix may be the same
    /// variable as result. A row (1, 2) with rows (3, 4) and (5, 6) gives (1·3 + 2·5, 1·4 + 2·6) =
    /// (13, 16).
    /// </summary>
    public static void MultiplyByTransform(ref Matrix4x2 matrix, ref Matrix2x2 transform, out Matrix4x2 result)
    {
        float m11 = matrix.FirstRow.X;
        float m12 = matrix.FirstRow.Y;
        float m21 = matrix.SecondRow.X;
        float m22 = matrix.SecondRow.Y;
        float m31 = matrix.ThirdRow.X;
        float m32 = matrix.ThirdRow.Y;
        float m41 = matrix.FourthRow.X;
        float m42 = matrix.FourthRow.Y;
        float t11 = transform.bzgk.X;
        float t12 = transform.bzgk.Y;
        float t21 = transform.bzgl.X;
        float t22 = transform.bzgl.Y;
        result.FirstRow.X = m11 * t11 + m12 * t21;
        result.FirstRow.Y = m11 * t12 + m12 * t22;
        result.SecondRow.X = m21 * t11 + m22 * t21;
        result.SecondRow.Y = m21 * t12 + m22 * t22;
        result.ThirdRow.X = m31 * t11 + m32 * t21;
        result.ThirdRow.Y = m31 * t12 + m32 * t22;
        result.FourthRow.X = m41 * t11 + m42 * t21;
        result.FourthRow.Y = m41 * t12 + m42 * t22;
    }

    public static Matrix4x2 MultiplyByTransform(Matrix4x2 matrix, Matrix2x2 transform)
    {
        Matrix4x2 result;
        Matrix4x2.MultiplyByTransform(ref matrix, ref transform, out result);
        return result;
    }

    /// <summary>
    /// Only Row0 and Row1 of points are read, used as a 2x3 matrix; each input row gives one result
    /// row of three values.
    /// </summary>
    public static void MultiplyByPoints(ref Matrix4x2 matrix, ref AffineMatrix points, out Matrix4x3 result)
    {
        float m11 = matrix.FirstRow.X;
        float m12 = matrix.FirstRow.Y;
        float m21 = matrix.SecondRow.X;
        float m22 = matrix.SecondRow.Y;
        float m31 = matrix.ThirdRow.X;
        float m32 = matrix.ThirdRow.Y;
        float m41 = matrix.FourthRow.X;
        float m42 = matrix.FourthRow.Y;
        float a11 = points.Row0.evhq;
        float a12 = points.Row0.evhr;
        float a13 = points.Row0.evhs;
        float a21 = points.Row1.evhq;
        float a22 = points.Row1.evhr;
        float a23 = points.Row1.evhs;
        result.Row0.evhq = m11 * a11 + m12 * a21;
        result.Row0.evhr = m11 * a12 + m12 * a22;
        result.Row0.evhs = m11 * a13 + m12 * a23;
        result.Row1.evhq = m21 * a11 + m22 * a21;
        result.Row1.evhr = m21 * a12 + m22 * a22;
        result.Row1.evhs = m21 * a13 + m22 * a23;
        result.Row2.evhq = m31 * a11 + m32 * a21;
        result.Row2.evhr = m31 * a12 + m32 * a22;
        result.Row2.evhs = m31 * a13 + m32 * a23;
        result.Row3.evhq = m41 * a11 + m42 * a21;
        result.Row3.evhr = m41 * a12 + m42 * a22;
        result.Row3.evhs = m41 * a13 + m42 * a23;
    }

    public static Matrix4x3 MultiplyByPoints(Matrix4x2 matrix, AffineMatrix points)
    {
        Matrix4x3 result;
        Matrix4x2.MultiplyByPoints(ref matrix, ref points, out result);
        return result;
    }

    /// <summary>
    /// (4x2)·(2x4): input rows one to four fill aqyw to aqyz, each combining the row's two values
    /// with other.Row0 and other.Row1.
    /// </summary>
    public static void MultiplyByMatrix4(ref Matrix4x2 matrix, ref Matrix2x4 other, out Matrix4x42 result)
    {
        float m11 = matrix.FirstRow.X, m12 = matrix.FirstRow.Y, m21 = matrix.SecondRow.X, m22 = matrix.SecondRow.Y;
        float m31 = matrix.ThirdRow.X, m32 = matrix.ThirdRow.Y, m41 = matrix.FourthRow.X, m42 = matrix.FourthRow.Y;
        float o11 = other.Row0.bnle, o12 = other.Row0.bnlf, o13 = other.Row0.bnlg, o14 = other.Row0.bnlh;
        float o21 = other.Row1.bnle, o22 = other.Row1.bnlf, o23 = other.Row1.bnlg, o24 = other.Row1.bnlh;
        result.aqyw.bnle = m11 * o11 + m12 * o21;
        result.aqyw.bnlf = m11 * o12 + m12 * o22;
        result.aqyw.bnlg = m11 * o13 + m12 * o23;
        result.aqyw.bnlh = m11 * o14 + m12 * o24;
        result.aqyx.bnle = m21 * o11 + m22 * o21;
        result.aqyx.bnlf = m21 * o12 + m22 * o22;
        result.aqyx.bnlg = m21 * o13 + m22 * o23;
        result.aqyx.bnlh = m21 * o14 + m22 * o24;
        result.aqyy.bnle = m31 * o11 + m32 * o21;
        result.aqyy.bnlf = m31 * o12 + m32 * o22;
        result.aqyy.bnlg = m31 * o13 + m32 * o23;
        result.aqyy.bnlh = m31 * o14 + m32 * o24;
        result.aqyz.bnle = m41 * o11 + m42 * o21;
        result.aqyz.bnlf = m41 * o12 + m42 * o22;
        result.aqyz.bnlg = m41 * o13 + m42 * o23;
        result.aqyz.bnlh = m41 * o14 + m42 * o24;
    }

    public static Matrix4x42 MultiplyByMatrix4(Matrix4x2 matrix, Matrix2x4 other)
    {
        Matrix4x42 result;
        Matrix4x2.MultiplyByMatrix4(ref matrix, ref other, out result);
        return result;
    }

    /// <summary>
    /// Element-wise sum; each element uses only the same position, so result may be the same
    /// variable as either input.
    /// </summary>
    public static void AddMatrices(ref Matrix4x2 left, ref Matrix4x2 right, out Matrix4x2 result)
    {
        result.FirstRow.X = left.FirstRow.X + right.FirstRow.X;
        result.FirstRow.Y = left.FirstRow.Y + right.FirstRow.Y;
        result.SecondRow.X = left.SecondRow.X + right.SecondRow.X;
        result.SecondRow.Y = left.SecondRow.Y + right.SecondRow.Y;
        result.ThirdRow.X = left.ThirdRow.X + right.ThirdRow.X;
        result.ThirdRow.Y = left.ThirdRow.Y + right.ThirdRow.Y;
        result.FourthRow.X = left.FourthRow.X + right.FourthRow.X;
        result.FourthRow.Y = left.FourthRow.Y + right.FourthRow.Y;
    }

    public static Matrix4x2 AddMatrices(Matrix4x2 left, Matrix4x2 right)
    {
        Matrix4x2 result;
        Matrix4x2.AddMatrices(ref left, ref right, out result);
        return result;
    }

    /// <summary>
    /// Element-wise left minus right, so swapping the operands negates the result.
    /// </summary>
    public static void SubtractMatrices(ref Matrix4x2 left, ref Matrix4x2 right, out Matrix4x2 result)
    {
        result.FirstRow.X = left.FirstRow.X - right.FirstRow.X;
        result.FirstRow.Y = left.FirstRow.Y - right.FirstRow.Y;
        result.SecondRow.X = left.SecondRow.X - right.SecondRow.X;
        result.SecondRow.Y = left.SecondRow.Y - right.SecondRow.Y;
        result.ThirdRow.X = left.ThirdRow.X - right.ThirdRow.X;
        result.ThirdRow.Y = left.ThirdRow.Y - right.ThirdRow.Y;
        result.FourthRow.X = left.FourthRow.X - right.FourthRow.X;
        result.FourthRow.Y = left.FourthRow.Y - right.FourthRow.Y;
    }

    public static Matrix4x2 SubtractMatrices(Matrix4x2 left, Matrix4x2 right)
    {
        Matrix4x2 result;
        Matrix4x2.SubtractMatrices(ref left, ref right, out result);
        return result;
    }

    /// <summary>
    /// Transpose into a Matrix2x4: element (r, c) moves to (c, r), so Row0 gets the X column and
    /// FourthRow.Y lands in Row1.bnlh.
    /// </summary>
    public static void ToMatrix4(ref Matrix4x2 matrix, out Matrix2x4 result)
    {
        result.Row0.bnle = matrix.FirstRow.X;
        result.Row0.bnlf = matrix.SecondRow.X;
        result.Row0.bnlg = matrix.ThirdRow.X;
        result.Row0.bnlh = matrix.FourthRow.X;
        result.Row1.bnle = matrix.FirstRow.Y;
        result.Row1.bnlf = matrix.SecondRow.Y;
        result.Row1.bnlg = matrix.ThirdRow.Y;
        result.Row1.bnlh = matrix.FourthRow.Y;
    }

    public static Matrix2x4 ToMatrix4(Matrix4x2 matrix)
    {
        Matrix2x4 result;
        Matrix4x2.ToMatrix4(ref matrix, out result);
        return result;
    }

    /// <summary>
    /// Scalar multiplication gives the same result in either operand order.
    /// </summary>
    public static Matrix4x2 operator *(float scale, Matrix4x2 matrix)
    {
        return Matrix4x2.Scale(matrix, scale);
    }

    public static Matrix4x2 operator *(Matrix4x2 matrix, float scale)
    {
        return Matrix4x2.Scale(matrix, scale);
    }

    /// <summary>
    /// Only right multiplication is defined, because the right operand must have two rows.
    /// </summary>
    public static Matrix4x2 operator *(Matrix4x2 matrix, Matrix2x2 transform)
    {
        return Matrix4x2.MultiplyByTransform(matrix, transform);
    }

    public static Matrix4x3 operator *(Matrix4x2 matrix, AffineMatrix points)
    {
        return Matrix4x2.MultiplyByPoints(matrix, points);
    }

    public static Matrix4x42 operator *(Matrix4x2 matrix, Matrix2x4 other)
    {
        return Matrix4x2.MultiplyByMatrix4(matrix, other);
    }

    public static Matrix4x2 operator +(Matrix4x2 left, Matrix4x2 right)
    {
        return Matrix4x2.AddMatrices(left, right);
    }

    public static Matrix4x2 operator -(Matrix4x2 left, Matrix4x2 right)
    {
        return Matrix4x2.SubtractMatrices(left, right);
    }

    /// <summary>
    /// Delegates to Equals, so the operators and Equals always agree.
    /// </summary>
    public static bool operator ==(Matrix4x2 left, Matrix4x2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(Matrix4x2 left, Matrix4x2 right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Prints the four rows in order, each with its own Vector2 formatting, separated by ", ".
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0}, {1}, {2}, {3}", (object)this.FirstRow, (object)this.SecondRow, (object)this.ThirdRow, (object)this.FourthRow);
    }

    /// <summary>
    /// Combines the row hashes in order by multiplying by 397 and XOR-ing in the next row, so the
    /// same rows in a different order usually hash differently; int overflow wraps in the default
    /// unchecked context.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = this.FirstRow.GetHashCode();
        int hash = (hashCode * 397 ^ this.SecondRow.GetHashCode()) * 397 ^ this.ThirdRow.GetHashCode();
        int result = hash * 397 ^ this.FourthRow.GetHashCode();
        return result;
    }

    /// <summary>
    /// Returns false for null and for any object that is not a boxed Matrix4x2.
    /// </summary>
    public override bool Equals(object obj)
    {
        return !(obj is Matrix4x2) ? false : this.Equals((Matrix4x2)obj);
    }

    /// <summary>
    /// Compares rows first to fourth with Vector2 equality and stops at the first that differs.
    /// </summary>
    public bool Equals(Matrix4x2 other)
    {
        return this.FirstRow == other.FirstRow && this.SecondRow == other.SecondRow && this.ThirdRow == other.ThirdRow && this.FourthRow == other.FourthRow;
    }
}
