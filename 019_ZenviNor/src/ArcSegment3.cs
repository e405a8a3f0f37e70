/*
 * Maps points to and from a cone around a fixed axis. CreatePoint turns a turn fraction t and a
 * blend b into a 3D point, and CreateVector turns a 3D point back into an angle and a radial
 * fraction. The two constructors build the same frame and differ only in how the cone height is
 * given: as a rotation angle, or as an end angle over a ratio.
 */
# pragma warning disable
using System;
using ZenviNor.Primitives;


internal sealed class ArcSegment3 : VectorRotationBase
{
    private readonly Vector3D2 axis;

    private readonly double radius;

    private readonly bool useRatio;

    private readonly double rotationAngle;

    private readonly double ratio;

    private readonly double endAngle;

    private readonly Vector3D2 xAxis;

    private readonly Vector3D2 yAxis;

    internal ArcSegment3(Vector3D2 location, Vector3D2 normal, double majorRadius, double rotationAngle) : base(location)
    {
        // The axis points opposite the given normal, so a larger b moves points against the
        // normal.
        this.axis = Vector3D2.Normalize(normal) * -1.0;
        this.radius = majorRadius;
        this.useRatio = false;
        this.rotationAngle = rotationAngle;
        this.xAxis = VectorRotationBase.GetPerpendicular(this.axis);
        // The axis, xAxis and yAxis form the frame in which both methods measure angles and radii.
        this.yAxis = Vector3D2.NormalizedCross(this.axis, this.xAxis);
    }

    internal ArcSegment3(Vector3D2 location, Vector3D2 normal, double majorRadius, double ratio, double endAngle) : base(location)
    {
        this.axis = Vector3D2.Normalize(normal) * -1.0;
        this.radius = majorRadius;
        this.useRatio = true;
        this.ratio = ratio;
        this.endAngle = endAngle;
        this.xAxis = VectorRotationBase.GetPerpendicular(this.axis);
        this.yAxis = Vector3D2.NormalizedCross(this.axis, this.xAxis);
    }

    private double Clamp(double value, double min, double max)
    {
        double result;
        if (value < min)
        {
            result = min;
        }
        else if (value > max)
        {
            result = max;
        }
        else
        {
            result = value;
        }
        return result;
    }

    internal override Vector3D2 CreateVector(double x, double y, double z)
    {
        Vector3D2 vectorInPlane = new Vector3D2(x, y, z) - this.Origin;
        double num = Vector3D2.Dot(vectorInPlane, this.axis);
        // Drops the component along the axis, so a point's height on the cone does not affect the
        // result.
        Vector3D2 value = vectorInPlane - this.axis * num;
        double num2 = Vector3D2.Dot(value, this.xAxis);
        double num3 = Vector3D2.Dot(value, this.yAxis);
        double value2 = Math.Sqrt(num2 * num2 + num3 * num3);
        // The radial fraction is 1 at the axis and 0 at the full radius, clamped to that range.
        // With radius 2, a point 0.5 from the axis gives 0.75 and one 3 away gives 0.
        double num4 = 1.0 - value2 / this.radius;
        num4 = this.Clamp(num4, 0.0, 1.0);
        double num6 = Math.Atan2(num3, num2);
        if (num6 < 0.0)
        {
            num6 += 2.0 * 3.141592653589793;
        }
        return new Vector3D2(this.UnwrapAngle(num6), num4);
    }

    internal override Vector3D2 CreatePoint(double t, double b)
    {
        double ratio = (1.0 - b) * this.radius;
        double num = t * 2.0 * 3.141592653589793;
        Vector3D2 value = this.xAxis * (ratio * Math.Cos(num)) + this.yAxis * (ratio * Math.Sin(num));
        // This is the cone height. With radius 2 and rotationAngle π/4 it is 2, so b = 0.5 gives a
        // ring of radius 1 lifted 1 along the axis.
        double num2 = this.useRatio ? (this.radius * this.endAngle / this.ratio) : (this.radius / Math.Tan(this.rotationAngle));
        return this.Origin + this.axis * b * num2 + value;
    }
}
