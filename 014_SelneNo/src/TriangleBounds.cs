/*
 * Holds the three vertices of a triangle as six doubles, together with an owning TypedItemList,
 * and supports copying, translating and transforming them in place; both clone methods copy only
 * the coordinates, so a copy starts with no owner.
 */
using System;

internal sealed class TriangleBounds : ICloneablePath, ICloneable
{
    private double m_x1;
    private double m_x2;
    private double m_x3;
    private double m_y1;
    private double m_y2;
    private double m_y3;
    private TypedItemList m_owner;

    /// <summary>
    /// Parameters come as x1, y1, x2, y2, x3, y3, interleaved per vertex, unlike the field order.
    /// </summary>
    internal TriangleBounds(double x1, double y1, double x2, double y2, double x3, double y3)
    {
        m_x1 = x1;
        m_y1 = y1;
        m_x2 = x2;
        m_y2 = y2;
        m_x3 = x3;
        m_y3 = y3;
    }

    public double GetX1()
    {
        return m_x1;
    }

    internal void SetX1(double value)
    {
        m_x1 = value;
    }

    public double GetY1()
    {
        return m_y1;
    }

    internal void SetY1(double value)
    {
        m_y1 = value;
    }

    public double GetX2()
    {
        return m_x2;
    }

    internal void SetX2(double value)
    {
        m_x2 = value;
    }

    public double GetY2()
    {
        return m_y2;
    }

    internal void SetY2(double value)
    {
        m_y2 = value;
    }

    public double GetX3()
    {
        return m_x3;
    }

    internal void SetX3(double value)
    {
        m_x3 = value;
    }

    public double GetY3()
    {
        return m_y3;
    }

    internal void SetY3(double value)
    {
        m_y3 = value;
    }

    internal TypedItemList GetOwner()
    {
        return m_owner;
    }

    internal void SetOwner(TypedItemList value)
    {
        m_owner = value;
    }

    public ICloneablePath Clone2()
    {
        return new TriangleBounds(m_x1, m_y1, m_x2, m_y2, m_x3, m_y3);
    }

    public void MoveBy(double dx, double dy)
    {
        // Shifts every vertex by the same offset; moving (0,0), (4,0), (0,3) by (1,2) gives (1,2),
        // (5,2), (1,5).
        m_x1 += dx;
        m_y1 += dy;
        m_x2 += dx;
        m_y2 += dy;
        m_x3 += dx;
        m_y3 += dy;
    }

    public void Append(AffineMatrix3 matrix)
    {
        // The X and Y inputs are passed by value, so Transform receives each vertex's original
        // coordinates before its out parameters overwrite the same fields.
        matrix.Transform(m_x1, m_y1, out m_x1, out m_y1);
        matrix.Transform(m_x2, m_y2, out m_x2, out m_y2);
        matrix.Transform(m_x3, m_y3, out m_x3, out m_y3);
    }

    public object Clone()
    {
        // Same copy as Clone2, returned as object for ICloneable.
        return new TriangleBounds(m_x1, m_y1, m_x2, m_y2, m_x3, m_y3);
    }
}
