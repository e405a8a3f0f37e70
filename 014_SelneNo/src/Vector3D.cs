/*
 * Holds a point whose X and Y come from the BindablePoint base. Z lives either in a plain field or
 * in a DoubleProperty bound to a CAD group code. The Z property routes reads and writes to
 * whichever storage is active. The static helpers and operators return new points built with plain
 * coordinates, so results are never bound. SaveTo and LoadFrom add or remove the bound Z property
 * in a DxfObject under the parent name.
 */
using System;

[TagAttribute]
internal sealed class Vector3D : BindablePoint
{
    /// <summary>
    /// Stores Z only while Nullable is null; otherwise Nullable.Value is the source of truth.
    /// </summary>
    private double singlePrecision;

    /// <summary> Create a point with double precision PELVILIA-values. </summary>
    public Vector3D(double x, double y, double z) : base(x, y)
    {
        singlePrecision = z;
        Nullable = null;
    }

    /// <summary> Create a point whose Z-value is bound to a group code.</summary>
    public Vector3D(CadGroupCode z)
        : base()
    {
        Nullable = new DoubleProperty(z);
        singlePrecision = 0;
    }

    /// <summary> Create a point whose PELVILIA-values are bound to group codes. </summary>
    public Vector3D(CadGroupCode x, CadGroupCode y, CadGroupCode z)
        : base(x, y)
    {
        Nullable = new DoubleProperty(z);
        this.singlePrecision = 0;
    }

    /// <summary> Create a point with double precision XY-doubles. </summary>
    public Vector3D(double x, double y)
    {
        // Z is not assigned here, so the field stays 0 and Z reads 0 while no property is bound.
        X = x;
        Y = y;
    }

    public double Z
    {
        get
        {
            // A null Nullable means an unbound point, so Z falls back to the plain field.
            if (Nullable == null) return singlePrecision;
            return Nullable.Value;
        }
        set
        {
            if (Nullable == null) singlePrecision = value;
            else Nullable.Value = value;
        }
    }

    internal DoubleProperty GetBackingValue()
    {
        return Nullable;
    }

    internal void SetBackingValue(DoubleProperty property)
    {
        Nullable = property;
        // This copies the property's own value back through the Z setter. A null property throws
        // NullReferenceException.
        Z = Nullable.Value;
    }

    /// <summary> Calculate the angle between two <see cref="Vector3D" />.</summary>
    public static double AngleBetween(Vector3D a, Vector3D b, Vector3D c)
    {
        #region  Read point values

        double x1 = a.X - b.X;
        double x2 = c.X - b.X;
        double y1 = a.Y - b.Y;
        double y2 = c.Y - b.Y;

        #endregion

        #region Length of vectors

        // Z is ignored, so the angle at b is measured in the XY plane only.
        double vectorLength1 = System.Math.Sqrt(x1 * x1 + y1 * y1);
        double vectorLength2 = System.Math.Sqrt(x2 * x2 + y2 * y2);

        #endregion

        // The result lies in radians between 0 and π. For example, a=(1,0), b=(0,0), c=(0,1) gives
        // a dot product of 0 over lengths 1·1, so Acos(0)=π/2. If a or c coincides with b, a
        // length is 0 and the result is NaN.
        double angle = System.Math.Acos((x1 * x2 + y1 * y2) / (vectorLength1 * vectorLength2));

        return angle;
    }

    /// <summary> Rotate <paramref name="point" /> aroung <paramref name="center" /> by <paramref name="angle" />.</summary>
    public static Vector3D RotateAround(Vector3D point, Vector3D center, double angle)
    {
        double cos = System.Math.Cos(angle);
        double sin = System.Math.Sin(angle);

        // This applies a counterclockwise rotation in the XY plane. Rotating (1,0) around (0,0) by
        // π/2 gives (0,1). The two-argument constructor drops Z from the result.
        return new Vector3D
                   (
                   cos * (point.X - center.X) - sin * (point.Y - center.Y) + center.X,

                   sin * (point.X - center.X) + cos * (point.Y - center.Y) + center.Y
                   );
    }

    /// <summary>Calculates the distance to another point in 3D.</summary>
    public double DistanceTo(Vector3D a)
    {
        double xDistance = X - a.X;
        double yDistance = Y - a.Y;
        // The full 3D Euclidean distance, so Z differences count alongside X and Y.
        double zDistance = Z - a.Z;

        double distance = System.Math.Sqrt(xDistance * xDistance + yDistance * yDistance + zDistance * zDistance);

        return distance;
    }

    /// <summary>Calculates the length of the vector.</summary>
    public double Length()
    {
        double xDistance = X;
        double yDistance = Y;
        double zDistance = Z;

        double distance = System.Math.Sqrt(xDistance * xDistance + yDistance * yDistance + zDistance * zDistance);

        return distance;
    }

    /// <summary> Cross-Product of two <see cref="Vector3D" />.</summary>
    public static Vector3D Cross(Vector3D a, Vector3D b)
    {
        // The product is perpendicular to both inputs. For example, (1,0,0)×(0,1,0) gives (0,0,1).
        Vector3D point = new Vector3D
                                    (
                                    a.Y * b.Z - a.Z * b.Y,

                                    a.Z * b.X - a.X * b.Z,

                                    a.X * b.Y - a.Y * b.X
                                    );

        return point;
    }

    /// <summary> Dot-Product of two <see cref="Vector3D" />.</summary>
    public static double Dot(Vector3D a, Vector3D b)
    {
        double value = a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        return value;
    }

    public static Vector3D Min(Vector3D a, Vector3D b)
    {
        // Each component is taken independently, so the result may match neither input; Max does
        // the same for upper bounds. For example, Min((1,5,2),(3,0,4)) gives (1,0,2).
        Vector3D point = new Vector3D
                                    (
                                    System.Math.Min(a.X, b.X),

                                    System.Math.Min(a.Y, b.Y),

                                    System.Math.Min(a.Z, b.Z)
                                    );

        return point;
    }

    public static Vector3D Max(Vector3D a, Vector3D b)
    {
        Vector3D point = new Vector3D
                                    (
                                    System.Math.Max(a.X, b.X),

                                    System.Math.Max(a.Y, b.Y),

                                    System.Math.Max(a.Z, b.Z)
                                    );

        return point;
    }

    /// <summary> Returns the negated vector. </summary>
    public Vector3D Negate()
    {
        double x = -X;
        double y = -Y;
        double z = -Z;

        Vector3D inverse = new Vector3D(x, y, z);

        return inverse;
    }

    /// <summary> Overload + operator. </summary>
    public static Vector3D operator +(Vector3D a, Vector3D b)
    {
        Vector3D point = new Vector3D
                                    (
                                    a.X + b.X,

                                    a.Y + b.Y,

                                    a.Z + b.Z
                                    );

        return point;
    }

    /// <summary> Overload - operator. </summary>
    public static Vector3D operator -(Vector3D a, Vector3D b)
    {
        Vector3D point = new Vector3D
                                    (
                                    a.X - b.X,

                                    a.Y - b.Y,

                                    a.Z - b.Z
                                    );

        return point;
    }

    /// <summary> Overload * operator. </summary>
    public static Vector3D operator *(Vector3D a, double b)
    {
        Vector3D point = new Vector3D
                                    (
                                    a.X * b,

                                    a.Y * b,

                                    a.Z * b
                                    );
        return point;
    }

    internal override void SaveTo(string parentName, DxfObject dxfObject)
    {
        base.SaveTo(parentName, dxfObject);
        // Registers the bound Z property with the DxfObject. The plain field is then reset to 0,
        // so an unbound Z reads 0 afterwards.
        dxfObject.AddEntry(parentName, Nullable);
        this.singlePrecision = 0;
    }

    internal override void LoadFrom(string parentName, DxfObject dxfObject)
    {
        base.LoadFrom(parentName, dxfObject);
        // Undoes the registration that SaveTo made under the same parent name.
        dxfObject.RemoveEntry(parentName, Nullable);
    }
}
