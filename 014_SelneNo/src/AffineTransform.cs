/*
 * Holds a 2D affine transform as six doubles in the order M11, M12, M21, M22, OffsetX, OffsetY,
 * and applies it to points and vectors. A point maps to (M11·x + M21·y + OffsetX, M12·x + M22·y +
 * OffsetY), and a vector uses the same formula without the offsets. The inverse methods solve that
 * system directly with the determinant M11·M22 − M21·M12. Multiply composes two transforms, and
 * ToArray and Clone hand out copies of the array.
 */
using System;

internal sealed class AffineTransform : ICloneable
{
    /// <summary>
    /// Every accessor uses the fixed indices 0 to 5, so the array must keep length 6.
    /// </summary>
    private double[] values;

    public AffineTransform()
    {
        values = new double[] { 1d, 0d, 0d, 1d, 0d, 0d };
    }

    public AffineTransform(double[] values)
    {
        // Only the length is checked, and the caller's array is kept as given, so the caller's
        // later writes to it change this transform.
        if (values.Length != 6)
        {
            throw new ArgumentException();
        }

        this.values = values;
    }

    public double GetM11()
    {
        return values[0];
    }

    public void SetM11(double value)
    {
        values[0] = value;
    }

    public double GetM12()
    {
        return values[1];
    }

    public void SetM12(double value)
    {
        values[1] = value;
    }

    public double GetM21()
    {
        return values[2];
    }

    public void SetM21(double value)
    {
        values[2] = value;
    }

    public double GetM22()
    {
        return values[3];
    }

    public void SetM22(double value)
    {
        values[3] = value;
    }

    public double GetOffsetX()
    {
        return values[4];
    }

    public void SetOffsetX(double value)
    {
        values[4] = value;
    }

    public double GetOffsetY()
    {
        return values[5];
    }

    public void SetOffsetY(double value)
    {
        values[5] = value;
    }

    public void TransformPoint(double x, double y, out double resultX, out double resultY)
    {
        resultX = GetM11() * x + GetM21() * y + GetOffsetX();
        resultY = GetM12() * x + GetM22() * y + GetOffsetY();
    }

    public void InverseTransformPoint(double x, double y, out double resultX, out double resultY)
    {
        // Solves the forward mapping by Cramer's rule. Example: for scale 2 with offset (4,0), the
        // determinant is 4 and (10,6) maps back to ((20 − 8)/4, 12/4) = (3,3). Double division
        // does not throw, so a zero determinant yields infinities or NaN.
        double determinant = GetM11() * GetM22() - GetM21() * GetM12();
        resultX = (GetM22() * x - GetM21() * y + GetM21() * GetOffsetY() - GetM22() * GetOffsetX()) / determinant;
        resultY = (GetM11() * y - GetM12() * x + GetM12() * GetOffsetX() - GetM11() * GetOffsetY()) / determinant;
    }

    public void InverseTransformVector(double x, double y, out double resultX, out double resultY)
    {
        // Same solution with the offset terms dropped, because vectors are not translated.
        double determinant = GetM11() * GetM22() - GetM21() * GetM12();
        resultX = (GetM22() * x - GetM21() * y) / determinant;
        resultY = (GetM11() * y - GetM12() * x) / determinant;
    }

    public void TransformVector(double x, double y, out double resultX, out double resultY)
    {
        resultX = GetM11() * x + GetM21() * y;
        resultY = GetM12() * x + GetM22() * y;
    }

    public AffineTransform Multiply(AffineTransform other)
    {
        // The result applies this transform first and then other. Example: translate (5,0) then
        // scale 2 gives OffsetX = 5·2 = 10, so (0,0) maps to (10,0).
        AffineTransform result = new AffineTransform();
        result.SetM11(GetM11() * other.GetM11() + GetM12() * other.GetM21());
        result.SetM12(GetM11() * other.GetM12() + GetM12() * other.GetM22());
        result.SetM21(GetM21() * other.GetM11() + GetM22() * other.GetM21());
        result.SetM22(GetM21() * other.GetM12() + GetM22() * other.GetM22());
        result.SetOffsetX(GetOffsetX() * other.GetM11() + GetOffsetY() * other.GetM21() + other.GetOffsetX());
        result.SetOffsetY(GetOffsetX() * other.GetM12() + GetOffsetY() * other.GetM22() + other.GetOffsetY());
        return result;
    }

    public double[] ToArray()
    {
        return (double[])values.Clone();
    }

    /// <summary>
    /// Index 0 to 5 follows the getter order, and any other index throws from the array.
    /// </summary>
    public double this[int index]
    {
        get
        {
            return values[index];
        }
    }

    object ICloneable.Clone()
    {
        return new AffineTransform((double[])values.Clone());
    }

    internal bool IsEqualTo(AffineTransform other)
    {
        // Doubles are compared exactly with no tolerance, so a rounding difference or any NaN
        // coefficient makes the transforms unequal.
        return GetM11() == other.GetM11()
            && GetM12() == other.GetM12()
            && GetM21() == other.GetM21()
            && GetM22() == other.GetM22()
            && GetOffsetX() == other.GetOffsetX()
            && GetOffsetY() == other.GetOffsetY();
    }
}
