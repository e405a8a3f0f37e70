/*
 * Holds a 2D affine transform as six floats, a 2×2 linear part plus an offset, applied to points
 * as x' = x·M11 + y·M21 + Dx and y' = x·M12 + y·M22 + Dy. Translate, Scale, Rotate, RotateAt and
 * Multiply change it in place. Each either prepends its step, so the step acts on points before
 * the current transform, or appends it, so the step acts after. Every write goes through a private
 * setter that checks a one-way frozen flag, so after Freeze these mutators throw on their first
 * write. Reads, Clone, Invert and the point transforms still work on a frozen matrix. ToArray
 * gives a decomposed form and ToValueArray gives the raw components.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class AffineMatrix
{
    /// <summary>
    /// Frozen flag. It is false after construction, so the constructors' setter calls succeed; only
    /// Freeze sets it and nothing clears it.
    /// </summary>
    bool doubleMode;

    /// <summary>
    /// The fields map to the accessors as fM00 = M11, fM01 = M12, fM02 = M21, fM10 = M22, fM11 = Dx
    /// and fM12 = Dy. SetElements and GetInverseElements read the fields directly.
    /// </summary>
    float fM00;
    float fM01;
    float fM02;
    float fM10;
    float fM11;
    float fM12;

    public AffineMatrix()
            : this(1, 0, 0, 1, 0, 0)
    {
    }

    public AffineMatrix(float m11, float m12, float m21, float m22, float dx, float dy)
    {
        this.SetM11(m11);
        this.SetM12(m12);
        this.SetM21(m21);
        this.SetM22(m22);
        this.SetDx(dx);
        this.SetDy(dy);
    }

    /// <summary>
    /// Prepend pushes the offset through the linear part before adding it; Append adds it
    /// unchanged. With M11 = 2, Translate(1, 0) gives Dx = 2 when prepended and Dx = 1 when
    /// appended.
    /// </summary>
    public void Translate(float offsetX, float offsetY, MatrixOrder order)
    {
        if (order == MatrixOrder.Prepend)
        {
            SetDx(DxValue() + (offsetX * M11Value() + offsetY * M21Value()));
            SetDy(DyValue() + (offsetX * M12Value() + offsetY * M22Value()));
        }
        else
        {
            SetDx(DxValue() + offsetX);
            SetDy(DyValue() + offsetY);
        }
    }

    public void Scale(float factor, MatrixOrder order)
    {
        float scaleX = factor;
        float scaleY = factor;
        Scale(scaleX, scaleY, order);
    }

    /// <summary>
    /// Prepend scales row (M11, M12) by scaleX and row (M21, M22) by scaleY and leaves the offset
    /// alone. Append scales column (M11, M21, Dx) by scaleX and column (M12, M22, Dy) by scaleY.
    /// Appending Scale(2, 3) to a translation (5, 7) gives offset (10, 21).
    /// </summary>
    public void Scale(float scaleX, float scaleY, MatrixOrder order)
    {
        if (order == MatrixOrder.Prepend)
        {
            SetM11(M11Value() * scaleX);
            SetM12(M12Value() * scaleX);

            SetM21(M21Value() * scaleY);
            SetM22(M22Value() * scaleY);
        }
        else
        {
            SetM11(M11Value() * scaleX);
            SetM12(M12Value() * scaleY);

            SetM21(M21Value() * scaleX);
            SetM22(M22Value() * scaleY);

            SetDx(DxValue() * scaleX);
            SetDy(DyValue() * scaleY);
        }
    }

    public void Rotate(float angle, MatrixOrder order)
    {
        // The angle first goes through MathUtil.adyh. When MathUtil.adyg is true for the result,
        // the method returns without writing, so even a frozen matrix does not throw.
        angle = (float)MathUtil.adyh((double)angle);
        if (MathUtil.adyg(angle))
            return;

        double cos = MathUtil.adyi((double)angle);
        double sin = MathUtil.adyj((double)angle);

        // Prepend left-multiplies the linear part by [[cos, sin], [-sin, cos]] and keeps the
        // offset; Append right-multiplies every row by it, offset included. New values go into
        // locals first because each formula reads components that an earlier setter would already
        // have overwritten.
        if (order == MatrixOrder.Prepend)
        {
            float newM11 = (float)(cos * M11Value() + sin * M21Value());
            float newM12 = (float)(cos * M12Value() + sin * M22Value());

            float newM21 = (float)(-sin * M11Value() + cos * M21Value());
            float newM22 = (float)(-sin * M12Value() + cos * M22Value());

            SetM11(newM11);
            SetM12(newM12);
            SetM21(newM21);
            SetM22(newM22);
        }
        else
        {
            float newM11 = (float)(M11Value() * cos - M12Value() * sin);
            float newM12 = (float)(M11Value() * sin + M12Value() * cos);

            float newM21 = (float)(M21Value() * cos - M22Value() * sin);
            float newM22 = (float)(M21Value() * sin + M22Value() * cos);

            float newDx = (float)(DxValue() * cos - DyValue() * sin);
            float newDy = (float)(DxValue() * sin + DyValue() * cos);

            SetM11(newM11);
            SetM12(newM12);
            SetM21(newM21);
            SetM22(newM22);
            SetDx(newDx);
            SetDy(newDy);
        }
    }

    /// <summary>
    /// Both branches give points the same sequence: shift by -center, rotate, then shift back, so
    /// center stays fixed. Prepend lists the steps in reverse because each prepended step lands
    /// ahead of the one before it.
    /// </summary>
    public void RotateAt(float angle, PointF center, MatrixOrder order)
    {
        if (order == MatrixOrder.Append)
        {
            Translate(-center.X, -center.Y, order);
            Rotate(angle, order);
            Translate(center.X, center.Y, order);
        }
        else
        {
            Translate(center.X, center.Y, order);
            Rotate(angle, order);
            Translate(-center.X, -center.Y, order);
        }
    }

    /// <summary>
    /// Prepend forms matrix × this, so the argument acts on points first; Append forms this ×
    /// matrix. Results are gathered in locals before any write, so passing this matrix as its own
    /// argument still squares it correctly.
    /// </summary>
    public void Multiply(AffineMatrix matrix, MatrixOrder order)
    {
        if (matrix == null)
            throw new ArgumentNullException(StringTable.cgza(1247026263));

        float m11, m12, m21, m22, dx, dy;

        if (order == MatrixOrder.Prepend)
        {
            m11 = matrix.M11Value() * M11Value() + matrix.M12Value() * M21Value();
            m12 = matrix.M11Value() * M12Value() + matrix.M12Value() * M22Value();

            m21 = matrix.M21Value() * M11Value() + matrix.M22Value() * M21Value();
            m22 = matrix.M21Value() * M12Value() + matrix.M22Value() * M22Value();

            dx = matrix.DxValue() * M11Value() + matrix.DyValue() * M21Value() + DxValue();
            dy = matrix.DxValue() * M12Value() + matrix.DyValue() * M22Value() + DyValue();

            SetM11(m11);
            SetM12(m12);
            SetM21(m21);
            SetM22(m22);
            SetDx(dx);
            SetDy(dy);
        }
        else
        {
            float newM11 = M11Value() * matrix.M11Value() + M12Value() * matrix.M21Value();
            float newM12 = M11Value() * matrix.M12Value() + M12Value() * matrix.M22Value();

            float newM21 = M21Value() * matrix.M11Value() + M22Value() * matrix.M21Value();
            float newM22 = M21Value() * matrix.M12Value() + M22Value() * matrix.M22Value();

            float newDx = DxValue() * matrix.M11Value() + DyValue() * matrix.M21Value() + matrix.DxValue();
            float newDy = DxValue() * matrix.M12Value() + DyValue() * matrix.M22Value() + matrix.DyValue();

            SetM11(newM11);
            SetM12(newM12);
            SetM21(newM21);
            SetM22(newM22);
            SetDx(newDx);
            SetDy(newDy);
        }
    }

    /// <summary>
    /// Moves the source center to the origin, scales by the width and height ratios, then moves to
    /// the target center. Example: source (0, 0, 10, 10) and target (100, 100, 20, 40) take (0, 0)
    /// → (-5, -5) → (-10, -20) → (100, 100). A zero source width or height gives an infinite or NaN
    /// scale, not an exception.
    /// </summary>
    public static AffineMatrix CreateRectMapping(RectangleF source, RectangleF target)
    {
        AffineMatrix result = new AffineMatrix();
        float sourceCenterX = source.X + source.Width / 2;
        float sourceCenterY = source.Y + source.Height / 2;
        result.Translate(-sourceCenterX, -sourceCenterY, MatrixOrder.Prepend);

        float scaleX = target.Width  / source.Width;
        float scaleY = target.Height / source.Height;
        result.Scale(scaleX, scaleY, MatrixOrder.Append);

        float targetCenterX = target.X + target.Width / 2;
        float targetCenterY = target.Y + target.Height / 2;
        result.Translate(targetCenterX, targetCenterY, MatrixOrder.Append);

        return result;
    }

    /// <summary>
    /// points are where rect's top-left, top-right and bottom-left corners should land. The edge
    /// vectors divided by width and height give the linear part, and the offset makes the top-left
    /// corner land on points[0]. Example: rect (0, 0, 10, 5) with points (1, 2), (21, 2), (1, 7)
    /// gives M11 = 2, M22 = 1, M12 = M21 = 0 and offset (1, 2).
    /// </summary>
    public static AffineMatrix FromParallelogram(RectangleF rect, PointF[] points)
    {
        if (points == null)
            throw new ArgumentNullException(StringTable.cgza(1247026252));

        if (points.Length != 3)
            throw new ArgumentException(StringTable.cgza(1247026233));

        float m11, m12, m21, m22, dx, dy;

        PointF origin = points[0];
        PointF topRight = points[1];
        PointF bottomLeft = points[2];

        m11 = (topRight.X - origin.X) / rect.Width;
        m12 = (topRight.Y - origin.Y) / rect.Width;
        m21 = (bottomLeft.X - origin.X) / rect.Height;
        m22 = (bottomLeft.Y - origin.Y) / rect.Height;
        dx = origin.X - (m11 * rect.Left + m21 * rect.Top);
        dy = origin.Y - (m12 * rect.Left + m22 * rect.Top);

        return new AffineMatrix(m11, m12, m21, m22, dx, dy);
    }

    public void TransformPoints(PointFCollection points)
    {
        if (IsIdentity())
            return;

        for (int index = 0; index < points.Count(); index++)
            points[index] = TransformPoint(points[index]);
    }

    public void TransformPoints(PointF[] points, int start, int count)
    {
        if (IsIdentity())
            return;

        // A range that runs past the end is cut at the array end: length 5, start 3, count 10
        // transforms indices 3 and 4.
        int end = start + count;
        if (end > points.Length)
            end = points.Length;

        for (int index = start; index < end; index++)
            points[index] = TransformPoint(points[index]);
    }

    public PointF TransformPoint(PointF point)
    {
        return TransformPoint(point.X, point.Y);
    }

    /// <summary>
    /// Example: M11 = 2 and Dx = 1, otherwise identity, maps (3, 4) to (7, 4).
    /// </summary>
    public PointF TransformPoint(float x, float y)
    {
        float newX = x * M11Value() + y * M21Value() + DxValue();
        float newY = x * M12Value() + y * M22Value() + DyValue();
        return new PointF(newX, newY);
    }

    public void TransformPoints(PointF[] points)
    {
        TransformPoints(points, 0, points.Length);
    }

    /// <summary>
    /// The array holds the decomposed values from SetElements, not the raw components, so this
    /// throws on a singular matrix.
    /// </summary>
    public float[] ToArray()
    {
        float[] elements = new float[6];
        SetElements(elements);
        return elements;
    }

    /// <summary>
    /// Fills elements[0..5] with scaleX, scaleY, shear, an angle value, Dx and Dy. When M22 equals
    /// 0 by MathUtil.adye, the angle is 90, scaleY = -M21 and scaleX = M12. Otherwise the angle
    /// comes from Atan(-M21 / M22) via MathUtil.adyg, and scaleX = determinant / scaleY. The
    /// identity gives scaleX = scaleY = 1, shear 0 and offsets 0.
    /// </summary>
    public void SetElements(float[] elements)
    {
        if (IsSingular())
            throw new InvalidOperationException(StringTable.cgza(1247026183));

        double determinant = GetDeterminant();
        double angle, scaleY, scaleX, shear;

        if (MathUtil.adye(fM10, 0.0f))
        {
            angle = 90.0;
            scaleY = -fM02;
            scaleX = fM01;
            shear = (-fM00 / fM01);
        }
        else
        {
            double radians = Math.Atan(-fM02 / fM10);

            scaleY = fM10 / Math.Cos(radians);
            angle = MathUtil.adyg(radians);
            scaleX = determinant / scaleY;
            shear = (fM00 * fM02 + fM01 * fM10) / determinant;
        }

        elements[0] = (float)scaleX;
        elements[1] = (float)scaleY;
        elements[2] = (float)shear;
        elements[3] = (float)angle;
        elements[4] = fM11;
        elements[5] = fM12;
    }

    /// <summary>
    /// Reuses the decomposed array, so it also throws when singular. It replaces only the two
    /// offset entries, with (M22·Dx − M21·Dy) / det and (M11·Dy − M12·Dx) / det.
    /// </summary>
    public float[] GetInverseElements()
    {
        float[] elements = ToArray();
        double determinant = GetDeterminant();

        elements[4] = (float)((fM10 * fM11 - fM02 * fM12) / determinant);
        elements[5] = (float)((fM00 * fM12 - fM01 * fM11) / determinant);

        return elements;
    }

    public double GetDeterminant()
    {
        return M11Value() * M22Value() - M12Value() * M21Value();
    }

    public bool IsSingular()
    {
        return MathUtil.adyp(GetDeterminant());
    }

    /// <summary>
    /// Returns a new, unfrozen matrix and leaves this one unchanged; the MathUtil.adyp test is the
    /// same one IsSingular uses. The new offset is the old one pushed through the inverse linear
    /// part and negated, so translation (3, 4) inverts to (-3, -4).
    /// </summary>
    public AffineMatrix Invert()
    {
        double determinant = GetDeterminant();
        if (MathUtil.adyp(determinant))
            throw new InvalidOperationException(StringTable.cgza(1247024068));

        double factor = 1.0 / determinant;
        AffineMatrix result = new AffineMatrix();

        result.SetM11((float)(M22Value() * factor));
        result.SetM12((float)(-M12Value() * factor));
        result.SetM21((float)(-M21Value() * factor));
        result.SetM22((float)(M11Value() * factor));
        result.SetDx((float)((M21Value() * DyValue() - M22Value() * DxValue()) * factor));
        result.SetDy((float)((M12Value() * DxValue() - M11Value() * DyValue()) * factor));

        return result;
    }

    public RectangleF TransformRectangle(RectangleF rect)
    {
        return GeometryHelper2.PointsBounds(GetCorners(rect));
    }

    /// <summary>
    /// Corners run top-left, top-right, bottom-right, bottom-left and are transformed in place, so
    /// under rotation they form a general quadrilateral.
    /// </summary>
    public PointF[] GetCorners(RectangleF rect)
    {
        PointF[] corners = new PointF[] {
            new PointF(rect.Left, rect.Top),
            new PointF(rect.Right, rect.Top),
            new PointF(rect.Right, rect.Bottom),
            new PointF(rect.Left, rect.Bottom),
        };

        TransformPoints(corners);
        return corners;
    }

    /// <summary>
    /// Goes through the setters, so it throws on a frozen matrix.
    /// </summary>
    public void Reset()
    {
        SetM11(1);
        SetM12(0);

        SetM21(0);
        SetM22(1);

        SetDx(0);
        SetDy(0);
    }

    /// <summary>
    /// The copy is newly built and never frozen, even from a frozen source, which makes it the way
    /// to get an editable version.
    /// </summary>
    public AffineMatrix Clone()
    {
        AffineMatrix copy = new AffineMatrix();

        copy.SetM11(M11Value());
        copy.SetM12(M12Value());
        copy.SetM21(M21Value());
        copy.SetM22(M22Value());
        copy.SetDx(DxValue());
        copy.SetDy(DyValue());

        return copy;
    }

    /// <summary>
    /// One-way: afterwards each mutator's first setter throws before changing any field, so a
    /// failed mutator leaves the matrix unchanged.
    /// </summary>
    public void Freeze()
    {
        SetFrozen(true);
    }

    public bool IsFrozen()
    {
        return doubleMode;
    }

    void SetFrozen(bool value)
    {
        doubleMode = value;
    }

    private void EnsureNotFrozen()
    {
        if (IsFrozen())
        {
            throw new InvalidOperationException(StringTable.cgza(1247024011));
        }
    }

    /// <summary>
    /// Mixes the components in the order M11, M21, Dx, M12, M22, Dy with factor 31 in 64-bit
    /// arithmetic, then folds the high 32 bits into the low.
    /// </summary>
    public override int GetHashCode()
    {
        float component = M11Value();
        long hash = component.GetHashCode();
        long hash1 = hash * 31;

        component = M21Value();
        hash = hash1 + component.GetHashCode();
        long hash2 = hash * 31;

        component = DxValue();
        hash = hash2 + component.GetHashCode();
        long hash3 = hash * 31;

        component = M12Value();
        hash = hash3 + component.GetHashCode();
        long hash4 = hash * 31;

        component = M22Value();
        hash = hash4 + component.GetHashCode();
        long hash5 = hash * 31;

        component = DyValue();
        hash = hash5 + component.GetHashCode();

        return (int)(hash ^ (hash >> 32));
    }

    public override bool Equals(Object obj)
    {
        AffineMatrix other = obj as AffineMatrix;
        return other != null && AreEqual(this, other);
    }

    /// <summary>
    /// The (object) casts keep these tests on reference identity; using == here would re-enter the
    /// overloaded operator and recurse. Two nulls are equal and one null is not; otherwise all six
    /// components must pass MathUtil.adye.
    /// </summary>
    public static bool AreEqual(AffineMatrix first, AffineMatrix second)
    {
        if ((object)first == (object)second)
            return true;

        if ((object)first == null)
            return false;

        if ((object)second == null)
            return false;

        return MathUtil.adye(first.M11Value(), second.M11Value()) &&
                MathUtil.adye(first.M12Value(), second.M12Value()) &&
                MathUtil.adye(first.M21Value(), second.M21Value()) &&
                MathUtil.adye(first.M22Value(), second.M22Value()) &&
                MathUtil.adye(first.DxValue(), second.DxValue()) &&
                MathUtil.adye(first.DyValue(), second.DyValue());
    }

    /// <summary>
    /// Same as AreEqual but ignores Dx and Dy, so matrices that differ only by translation match.
    /// </summary>
    public static bool HaveSameLinearPart(AffineMatrix first, AffineMatrix second)
    {
        if ((object)first == (object)second)
            return true;

        if ((object)first == null)
            return false;

        if ((object)second == null)
            return false;

        return
            MathUtil.adye(first.M11Value(), second.M11Value()) &&
            MathUtil.adye(first.M12Value(), second.M12Value()) &&
            MathUtil.adye(first.M21Value(), second.M21Value()) &&
            MathUtil.adye(first.M22Value(), second.M22Value());
    }

    public float[] ToValueArray()
    {
        return new float[]
        {
            M11Value(),
            M12Value(),
            M21Value(),
            M22Value(),
            DxValue(),
            DyValue()
        };
    }

    public static bool IsNullOrIdentity(AffineMatrix matrix)
    {
        return matrix == null || matrix.IsIdentity();
    }

    public static bool operator ==(AffineMatrix first, AffineMatrix second)
    {
        return AreEqual(first, second);
    }

    public static bool operator !=(AffineMatrix first, AffineMatrix second)
    {
        return !AreEqual(first, second);
    }

    public override string ToString()
    {
        return String.Format(StringTable.cgza(1247023980),
            M11Value(), M12Value(), M21Value(), M22Value(), DxValue(), DyValue());
    }

    /// <summary>
    /// Uses exact float comparison, so a component that is 1 only up to rounding makes this false
    /// and TransformPoints runs its loop.
    /// </summary>
    public bool IsIdentity()
    {
        return M11Value() == 1.0f &&
            M22Value() == 1.0f &&
            M12Value() == 0.0f &&
            M21Value() == 0.0f &&
            DxValue() == 0.0f &&
            DyValue() == 0.0f;
    }

    /// <summary>
    /// A pure scale, even a negative one, gives false.
    /// </summary>
    public bool HasRotationOrSkew()
    {
        return M12Value() != 0.0f || M21Value() != 0.0f;
    }

    public float GetM11()
    {
        return M11Value();
    }

    public float GetM12()
    {
        return M12Value();
    }

    public float GetM21()
    {
        return M21Value();
    }

    public float GetM22()
    {
        return M22Value();
    }

    public float GetOffsetX()
    {
        return DxValue();
    }

    public float GetOffsetY()
    {
        return DyValue();
    }

    private float M11Value()
    {
        return fM00;
    }

    private void SetM11(float value)
    {
        EnsureNotFrozen();
        fM00 = value;
    }

    private float M12Value()
    {
        return fM01;
    }

    private void SetM12(float value)
    {
        EnsureNotFrozen();
        fM01 = value;
    }

    private float M21Value()
    {
        return fM02;
    }

    private void SetM21(float value)
    {
        EnsureNotFrozen();
        fM02 = value;
    }

    private float M22Value()
    {
        return fM10;
    }

    private void SetM22(float value)
    {
        EnsureNotFrozen();
        fM10 = value;
    }

    private float DxValue()
    {
        return fM11;
    }

    private void SetDx(float value)
    {
        EnsureNotFrozen();
        fM11 = value;
    }

    private float DyValue()
    {
        return fM12;
    }

    private void SetDy(float value)
    {
        EnsureNotFrozen();
        fM12 = value;
    }
}
