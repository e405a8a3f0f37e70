/*
 * Describes a parametric surface by a center and three direction vectors from the base class plus
 * two radii: CreatePoint maps angles t1 and t2, each over 0 to 2π as CreateBounds states, to
 * points, CreateVector gives the matching direction, and GetDistance measures how far a point lies
 * from the surface.
 */
using System;

#nullable disable
namespace ZenviNor;

internal sealed class EllipseSurface : DimensionBase
{
  private readonly double majorRadius;
  private readonly double minorRadius;
  private readonly bool periodic;

  internal EllipseSurface(int ellipseId, Vector3D2 pcenter, Vector3D2 vectorX, Vector3D2 n, double radiusX, double radiusY, bool flag = false)
    : base(ellipseId, pcenter, vectorX, n)
  {
    this.majorRadius = radiusX;
    this.minorRadius = radiusY;
    this.periodic = flag;
  }

  internal double GetMajorRadius() => this.majorRadius;

  internal double GetMinorRadius() => this.minorRadius;

  internal bool IsPeriodic() => this.periodic;

  internal Vector3D2 GetCenter() => this.GetFirstPoint();

  /// <summary>
  /// Point = center + (major + minor·cos t2)·(third·cos t1 + mid·sin t1) + minor·sin t2·second, a
  /// circle of the minor radius swept around one of the major radius. Example: t1 = t2 = 0 gives
  /// center + (major + minor)·third.
  /// </summary>
  internal override Vector3D2 CreatePoint(double t1, double t2) => this.GetFirstPoint() + this.GetThirdPoint() * (Math.Cos(t1) * this.GetMajorRadius()) + this.GetMidPoint() * (Math.Sin(t1) * this.GetMajorRadius()) + ((this.GetThirdPoint() * Math.Cos(t1) + this.GetMidPoint() * Math.Sin(t1)) * (Math.Cos(t2) * this.GetMinorRadius()) + this.GetSecondPoint() * (Math.Sin(t2) * this.GetMinorRadius()));

  internal override Vector3D2 CreateVector(
    double t1,
    double t2)
  {
    return (this.GetThirdPoint() * Math.Cos(t1) + this.GetMidPoint() * Math.Sin(t1)) * Math.Cos(t2) + this.GetSecondPoint() * Math.Sin(t2);
  }

  internal override BoundingBox4 CreateBounds() => new BoundingBox4(0.0, 2.0 * Math.PI, 0.0, 2.0 * Math.PI);

  /// <summary>
  /// v is the height along the second vector and d the distance from that axis minus the major
  /// radius; the result is the distance from the swept tube, exact only when the vectors are
  /// orthonormal. Example: a point at major radius from the axis in the center plane gives d = 0, v
  /// = 0 and distance minor.
  /// </summary>
  internal override double GetDistance(Vector3D2 P)
  {
    Vector3D2 q = P - this.GetFirstPoint();
    double v = Vector3D2.Dot(q, GetSecondPoint());
    double d = Math.Sqrt((q - this.GetSecondPoint() * v).MagnitudeSquared()) - this.GetMajorRadius();
    return Math.Abs(Math.Sqrt(d * d + v * v) - this.GetMinorRadius());
  }
}
