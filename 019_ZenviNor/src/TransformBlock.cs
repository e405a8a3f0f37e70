/*
 * Builds a node from parsed value lists, keeping an origin, three axis points and a scale read
 * from fixed positions in the float list, and turns them into a Matrix4. Initialize must run
 * before ComputeMatrix or the getters, because the fields are set only there. Equality adds the
 * five stored values to the base comparison, while the hash stays the base one.
 */
using System;
using ZenviNor.Primitives;

class TransformBlock :
    ValueNode
{
    private Point3D origin;
    private Point3D xAxis;
    private Point3D yAxis;
    private Point3D zAxis;
    private double scale;

    public Point3D GetOrigin()
    {
        return origin;
    }

    public Point3D GetXAxis()
    {
        return xAxis;
    }

    public Point3D GetYAxis()
    {
        return yAxis;
    }

    public Point3D GetZAxis()
    {
        return zAxis;
    }

    public double GetScale()
    {
        return scale;
    }

    public override string GetTypeName()
        => ResourceStrings2.GetString(-923336536);

    public override void Initialize(string name, System.Collections.Generic.List<int> intValues, System.Collections.Generic.List<float> floatValues, System.Collections.Generic.List<string> stringValues)
    {
        base.Initialize(name, intValues, floatValues, stringValues);
        origin = new Point3D();
        // The float list needs at least 14 entries, and index 0 is not read here. Indices 1–3 give
        // the origin, 4–6 the x axis, 7–9 the y axis, 10–12 the z axis and 13 the scale.
        origin.X = floatValues[1];
        origin.Y = floatValues[2];
        origin.Z = floatValues[3];
        xAxis = new Point3D();
        xAxis.X = floatValues[4];
        xAxis.Y = floatValues[5];
        xAxis.Z = floatValues[6];
        yAxis = new Point3D();
        yAxis.X = floatValues[7];
        yAxis.Y = floatValues[8];
        yAxis.Z = floatValues[9];
        zAxis = new Point3D();
        zAxis.X = floatValues[10];
        zAxis.Y = floatValues[11];
        zAxis.Z = floatValues[12];
        scale = floatValues[13];
    }

    public Matrix4 ComputeMatrix()
    {
        Matrix4 matrix = new Matrix4();
        // When origin.X, xAxis.Y and yAxis.Z sum to exactly 3, for example 1+1+1, the column
        // matrix is skipped. The comparison is exact floating-point equality.
        if (origin.X + xAxis.Y + yAxis.Z != 3d)
        {
            matrix *= Matrix4.FromColumns(GetOrigin(), GetXAxis(), GetYAxis());
        }
        // The scaling factors come from the components of zAxis, narrowed to float, and the scale
        // field is not used here.
        return Matrix4.Scaling((float)GetZAxis().X, (float)GetZAxis().Y, (float)GetZAxis().Z) * matrix;
    }

    protected override string FormatValue(object value)
    {
        if (value is TraversalOrder)
        {
            // The Default order formats as one resource string, and any other TraversalOrder value
            // formats as another.
            return (TraversalOrder)value == TraversalOrder.Default ? ResourceStrings2.GetString(-923331109) : ResourceStrings2.GetString(-923331013);
        }

        return base.FormatValue(value);
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }
        var other = obj as TransformBlock;
        if (other == null)
        {
            return false;
        }
        // Each point and the scale must match exactly, and the scale is compared with exact double
        // equality.
        return origin == other.origin && xAxis == other.xAxis && yAxis == other.yAxis && zAxis == other.zAxis && scale == other.scale;
    }

    public override int GetHashCode()
        => base.GetHashCode();
}
