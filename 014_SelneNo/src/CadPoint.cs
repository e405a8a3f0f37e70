/*
 * A three-dimensional point built on CadPoint2D. Its Z coordinate is held either as a plain double
 * or, when the point is constructed from attribute codes, in a CadDoubleProperty entry. GetZ and
 * SetZ choose between the two by checking whether that entry is null. SaveTo and LoadFrom add or
 * remove the Z entry in a document, alongside the base X/Y handling. Static helpers and operators
 * do vector math and return new points built from the computed doubles.
 */
using System;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadPoint : CadPoint2D
{
    /// <summary>
    /// Used only while cdok is null; SaveTo resets it to 0.0 once the Z entry is registered.
    /// </summary>
    private double zValue;

    public CadPoint()
    {
    }

    public CadPoint(double x, double y, double z)
        : base(x, y)
    {
        zValue = z;
        // A null cdok makes GetZ and SetZ use zValue.
        cdok = null;
    }

    public CadPoint(CadEntityAttribute zAttribute)
    {
        cdok = new CadDoubleProperty(zAttribute);
        zValue = 0.0;
    }

    public CadPoint(CadEntityAttribute xAttribute, CadEntityAttribute yAttribute, CadEntityAttribute zAttribute)
        : base(xAttribute, yAttribute)
    {
        cdok = new CadDoubleProperty(zAttribute);
        zValue = 0.0;
    }

    public CadPoint(double x, double y)
    {
        SetX(x);
        SetY(y);
    }

    public double GetZ()
    {
        if (cdok == null)
        {
            return zValue;
        }
        return cdok.GetValue52();
    }

    public void SetZ(double value)
    {
        if (cdok == null)
        {
            zValue = value;
        }
        else
        {
            cdok.SetValue(value);
        }
    }

    internal CadDoubleProperty GetZAttribute()
    {
        return cdok;
    }

    /// <summary>
    /// The attribute must be non-null, because its value is read immediately; SetZ then writes that
    /// value back into the same entry.
    /// </summary>
    internal void SetZAttribute(CadDoubleProperty attribute)
    {
        cdok = attribute;
        SetZ(cdok.GetValue52());
    }

    /// <summary>
    /// Returns the angle at vertex in radians, between 0 and π, using only X and Y. For example,
    /// first (1,0), vertex (0,0) and third (0,1) give acos(0) = π/2. A zero-length leg makes the
    /// quotient 0/0, so the result is NaN.
    /// </summary>
    public static double AngleBetween(CadPoint first, CadPoint vertex, CadPoint third)
    {
        double dx1 = first.GetX() - vertex.GetX();
        double dx2 = third.GetX() - vertex.GetX();
        double dy1 = first.GetY() - vertex.GetY();
        double dy2 = third.GetY() - vertex.GetY();
        double length1 = Math.Sqrt(dx1 * dx1 + dy1 * dy1);
        double length2 = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
        return Math.Acos((dx1 * dx2 + dy1 * dy2) / (length1 * length2));
    }

    /// <summary>
    /// Rotates counter-clockwise in the XY plane by angle radians; (1,0) about (0,0) by π/2 gives
    /// about (0,1). The result comes from the two-argument constructor, so the input Z is not
    /// carried over.
    /// </summary>
    public static CadPoint RotateAround(CadPoint point, CadPoint center, double angle)
    {
        double cos = Math.Cos(angle);
        double sin = Math.Sin(angle);
        return new CadPoint(cos * (point.GetX() - center.GetX()) - sin * (point.GetY() - center.GetY()) + center.GetX(), sin * (point.GetX() - center.GetX()) + cos * (point.GetY() - center.GetY()) + center.GetY());
    }

    public double DistanceTo(CadPoint other)
    {
        double dx = GetX() - other.GetX();
        double dy = GetY() - other.GetY();
        double dz = GetZ() - other.GetZ();
        return Math.Sqrt(dx * dx + dy * dy + dz * dz);
    }

    public double Length()
    {
        return Math.Sqrt(GetX() * GetX() + GetY() * GetY() + GetZ() * GetZ());
    }

    /// <summary>
    /// Right-handed cross product: (1,0,0) × (0,1,0) = (0,0,1).
    /// </summary>
    public static CadPoint Cross(CadPoint left, CadPoint right)
    {
        return new CadPoint(left.GetY() * right.GetZ() - left.GetZ() * right.GetY(), left.GetZ() * right.GetX() - left.GetX() * right.GetZ(), left.GetX() * right.GetY() - left.GetY() * right.GetX());
    }

    public static double Dot(CadPoint left, CadPoint right)
    {
        return left.GetX() * right.GetX() + left.GetY() * right.GetY() + left.GetZ() * right.GetZ();
    }

    /// <summary>
    /// Component-wise minimum; together with Max it gives the corners of a bounding box.
    /// </summary>
    public static CadPoint Min(CadPoint left, CadPoint right)
    {
        return new CadPoint(Math.Min(left.GetX(), right.GetX()), Math.Min(left.GetY(), right.GetY()), Math.Min(left.GetZ(), right.GetZ()));
    }

    public static CadPoint Max(CadPoint left, CadPoint right)
    {
        return new CadPoint(Math.Max(left.GetX(), right.GetX()), Math.Max(left.GetY(), right.GetY()), Math.Max(left.GetZ(), right.GetZ()));
    }

    public CadPoint Negate()
    {
        return new CadPoint(-GetX(), -GetY(), -GetZ());
    }

    public static CadPoint operator +(CadPoint left, CadPoint right)
    {
        return new CadPoint(left.GetX() + right.GetX(), left.GetY() + right.GetY(), left.GetZ() + right.GetZ());
    }

    public static CadPoint operator -(CadPoint left, CadPoint right)
    {
        return new CadPoint(left.GetX() - right.GetX(), left.GetY() - right.GetY(), left.GetZ() - right.GetZ());
    }

    public static CadPoint operator *(CadPoint point, double factor)
    {
        return new CadPoint(point.GetX() * factor, point.GetY() * factor, point.GetZ() * factor);
    }

    /// <summary>
    /// The base saves X/Y first, and then the Z entry is registered under the same key.
    /// </summary>
    internal override void SaveTo(string key, CadDocumentBase document)
    {
        base.SaveTo(key, document);
        document.AddEntity(key, cdok);
        zValue = 0.0;
    }

    internal override void LoadFrom(string key, CadDocumentBase document)
    {
        base.LoadFrom(key, document);
        document.RemoveEntity(key, cdok);
    }
}
