/*
 * Models a cylindrical surface around an axis through Origin, with two unit directions
 * perpendicular to the axis forming a frame for measuring angles. CreateVector maps a 3D point to
 * an angle and a height, CreatePoint maps parameters back to a point on the surface, and the
 * remaining override measures how far a point lies from the surface.
 */
using System;

#nullable disable

internal sealed class CircleCurve : VectorRotationBase
{
  private readonly Vector3D2 axis;
  private readonly double radius;
  private readonly Vector3D2 firstDirection;
  private readonly Vector3D2 secondDirection;

  internal CircleCurve(Vector3D2 center, Vector3D2 majorAxisDirection, double radius)
    : base(center)
  {
    this.axis = Vector3D2.Normalize(majorAxisDirection);
    this.radius = radius;
    this.firstDirection = VectorRotationBase.GetPerpendicular(this.axis);
    // The two directions and the axis form a right-handed orthonormal frame; angles are measured
    // from firstDirection toward secondDirection.
    this.secondDirection = Vector3D2.NormalizedCross(this.axis, this.firstDirection);
  }

  internal override Vector3D2 CreateVector(double x, double y, double z)
  {
    Vector3D2 relative = new Vector3D2(x, y, z) - this.Origin;
    double height = Vector3D2.Dot(relative, this.axis);
    Vector3D2 radial = relative - this.axis * height;
    double cosPart = Vector3D2.Dot(radial, this.firstDirection);
    double angle = Math.Atan2(Vector3D2.Dot(radial, this.secondDirection), cosPart);
    // Moves negative angles into the range 0 to 2π, so -π/2 becomes 3π/2 before unwrapping.
    if (angle < 0.0)
      angle += 6.2831853071795862;
    return new Vector3D2(this.UnwrapAngle(angle), height);
  }

  internal override double __n0601cefde47c6fc8a4ec2b2e(Vector3D2 p)
  {
    Vector3D2 relative = p - this.Origin;
    double axisLengthSquared = Vector3D2.Dot(this.axis, this.axis);
    double projection = Vector3D2.Dot(relative, this.axis);
    Vector3D2 onAxis = this.axis * (projection / axisLengthSquared);
    // The result is the gap between the point's distance to the axis line and the radius: a point
    // 3 from the axis with radius 2 gives 1.
    return Math.Abs(Math.Sqrt((relative - onAxis).MagnitudeSquared()) - this.radius);
  }

  internal override Vector3D2 CreatePoint(double u, double v)
  {
    // u is a fraction of a full turn, so u = 0.25 is a quarter turn from firstDirection, and v is
    // the height along the axis.
    double angle = u * 2.0 * Math.PI;
    return this.Origin + this.axis * v + this.firstDirection * this.radius * Math.Cos(angle) + this.secondDirection * this.radius * Math.Sin(angle);
  }
}
