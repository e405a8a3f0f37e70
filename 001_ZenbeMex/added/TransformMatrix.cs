using System.Drawing.Drawing2D;

/// <summary>
/// A 2-D affine transform: elements M11, M12, M21, M22 and the offsets Dx, Dy; a point (x, y) maps
/// to (x * M11 + y * M21 + Dx, x * M12 + y * M22 + Dy).
/// </summary>
internal sealed class TransformMatrix
{
    private float m11;
    private float m12;
    private float m21;
    private float m22;
    private float dx;
    private float dy;

    internal TransformMatrix()
        : this(1f, 0f, 0f, 1f, 0f, 0f)
    {
    }

    internal TransformMatrix(float m11, float m12, float m21, float m22, float dx, float dy)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m21 = m21;
        this.m22 = m22;
        this.dx = dx;
        this.dy = dy;
    }

    internal float GetM11() { return m11; }

    internal float GetM12() { return m12; }

    internal float GetM21() { return m21; }

    internal float GetM22() { return m22; }

    internal float GetDx() { return dx; }

    internal float GetDy() { return dy; }

    internal TransformMatrix Clone()
    {
        return new TransformMatrix(m11, m12, m21, m22, dx, dy);
    }

    /// <summary>
    /// Multiplies this transform by other: with Append other applies after this one, with Prepend before it.
    /// </summary>
    internal void cdov(TransformMatrix other, MatrixOrder order)
    {
        TransformMatrix first = order == MatrixOrder.Append ? this : other;
        TransformMatrix second = order == MatrixOrder.Append ? other : this;
        float a = first.m11 * second.m11 + first.m12 * second.m21;
        float b = first.m11 * second.m12 + first.m12 * second.m22;
        float c = first.m21 * second.m11 + first.m22 * second.m21;
        float d = first.m21 * second.m12 + first.m22 * second.m22;
        float e = first.dx * second.m11 + first.dy * second.m21 + second.dx;
        float f = first.dx * second.m12 + first.dy * second.m22 + second.dy;
        m11 = a;
        m12 = b;
        m21 = c;
        m22 = d;
        dx = e;
        dy = f;
    }
}
