/*
 * Stores a 2D affine transform as six doubles in the order M11, M12, M21, M22, OffsetX, OffsetY,
 * and maps points with row-vector math: x' = M11·x + M21·y + OffsetX and y' = M12·x + M22·y +
 * OffsetY. Transform and InverseTransform move points and include the offset, while the Vector
 * variants ignore it. Multiply composes two matrices into a new one. Every accessor reads or
 * writes the one backing array.
 */
using System;
internal sealed class AffineMatrix3 : System.ICloneable {
    private double[] elements;

    public AffineMatrix3() {
        // Identity, so every point maps to itself.
        elements = new[] { 1.0, 0.0, 0.0, 1.0, 0.0, 0.0 };
    }

    public AffineMatrix3(double[] values) {
        if (values.Length != 6) {
            throw new System.ArgumentException();
        }

        // The caller's array is stored as is and not copied, so later writes to it change this
        // matrix, and the reverse.
        elements = values;
    }

    public double GetM11() {
        return elements[0];
    }

    public void SetM11(double value) {
        elements[0] = value;
    }

    public double GetM12() {
        return elements[1];
    }

    public void SetM12(double value) {
        elements[1] = value;
    }

    public double GetM21() {
        return elements[2];
    }

    public void SetM21(double value) {
        elements[2] = value;
    }

    public double GetM22() {
        return elements[3];
    }

    public void SetM22(double value) {
        elements[3] = value;
    }

    public double GetOffsetX() {
        return elements[4];
    }

    public void SetOffsetX(double value) {
        elements[4] = value;
    }

    public double GetOffsetY() {
        return elements[5];
    }

    public void SetOffsetY(double value) {
        elements[5] = value;
    }

    public void Transform(double x, double y, out double resultX, out double resultY) {
        resultX = GetM11() * x + GetM21() * y + GetOffsetX();
        resultY = GetM12() * x + GetM22() * y + GetOffsetY();
    }

    public void InverseTransform(double x, double y, out double resultX, out double resultY) {
        // Solves the forward equations for x and y by dividing by the determinant M11·M22 −
        // M21·M12. For example, with M11 = M22 = 2 and offsets (10, 20), the point (12, 22) maps
        // back to ((24 − 20)/4, (44 − 40)/4) = (1, 1). A zero determinant gives infinite or NaN
        // results and raises no exception.
        resultX = (GetM22() * x - GetM21() * y + GetM21() * GetOffsetY() - GetM22() * GetOffsetX()) / (GetM11() * GetM22() - GetM21() * GetM12());
        resultY = (GetM11() * y - GetM12() * x + GetM12() * GetOffsetX() - GetM11() * GetOffsetY()) / (GetM11() * GetM22() - GetM21() * GetM12());
    }

    public void InverseTransformVector(double x, double y, out double resultX, out double resultY) {
        resultX = (GetM22() * x - GetM21() * y) / (GetM11() * GetM22() - GetM21() * GetM12());
        resultY = (GetM11() * y - GetM12() * x) / (GetM11() * GetM22() - GetM21() * GetM12());
    }

    public void TransformVector(double x, double y, out double resultX, out double resultY) {
        resultX = GetM11() * x + GetM21() * y;
        resultY = GetM12() * x + GetM22() * y;
    }

    /// <summary>
    /// The result applies this matrix first and then other. Its linear part is this·other, and its
    /// offset is this offset passed through other's linear part plus other's offset.
    /// </summary>
    public AffineMatrix3 Multiply(AffineMatrix3 other) {
        AffineMatrix3 result = new AffineMatrix3();
        result.SetM11(GetM11() * other.GetM11() + GetM12() * other.GetM21());
        result.SetM12(GetM11() * other.GetM12() + GetM12() * other.GetM22());
        result.SetM21(GetM21() * other.GetM11() + GetM22() * other.GetM21());
        result.SetM22(GetM21() * other.GetM12() + GetM22() * other.GetM22());
        result.SetOffsetX(GetOffsetX() * other.GetM11() + GetOffsetY() * other.GetM21() + other.GetOffsetX());
        result.SetOffsetY(GetOffsetX() * other.GetM12() + GetOffsetY() * other.GetM22() + other.GetOffsetY());
        return result;
    }

    public double[] ToArray() {
        // Returns a copy, so callers cannot change the stored elements through it.
        return (double[])elements.Clone();
    }

    public double this[int index] {
        get { return elements[index]; }
    }

    object System.ICloneable.Clone() {
        // The new matrix gets its own copy of the array.
        return new AffineMatrix3((double[])elements.Clone());
    }

    internal bool HasSameElements(AffineMatrix3 other) {
        // Compares doubles exactly, so values that differ only by rounding count as different.
        return GetM11() == other.GetM11() && GetM12() == other.GetM12() && GetM21() == other.GetM21() &&
               GetM22() == other.GetM22() && GetOffsetX() == other.GetOffsetX() && GetOffsetY() == other.GetOffsetY();
    }
}
