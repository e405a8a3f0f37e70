/// <summary>
/// Maps points to and from a sphere of a given radius around Origin, using world Z and two axes
/// perpendicular to it to measure azimuth and polar angle.
/// </summary>
internal sealed class SphereSurface : VectorRotationBase
{
    private readonly double radius;
    
    private readonly Vector3D2 axisX;
    
    private readonly Vector3D2 axisY;
    
    internal SphereSurface(Vector3D2 origin, double radius) :
            base(origin) {
        this.radius = radius;
        this.axisX = VectorRotationBase.GetPerpendicular(new Vector3D2(0d, 0d, 1d));
        this.axisY = Vector3D2.NormalizedCross(new Vector3D2(0d, 0d, 1d), this.axisX);
    }
    
    /// <summary>
    /// Azimuth is Atan2 of the direction's projections on axisY and axisX, shifted into 0 to 2 pi;
    /// the second result is the angle from world Z, 0 at the top pole and pi at the bottom.
    /// </summary>
    internal override Vector3D2 CreateVector(double x, double y, double z) {
        double sinPhi;
        double cosFi;
        Vector3D2 direction = Vector3D2.Normalize(new Vector3D2(x, y, z) - this.Origin);
        cosFi = Vector3D2.Dot(direction, this.axisX);
        sinPhi = Vector3D2.Dot(direction, this.axisY);
        double cosPhi = System.Math.Acos(direction.GetZ());
        double atanAngle = System.Math.Atan2(sinPhi, cosFi);
        if (atanAngle < 0) {
            atanAngle += 2 * System.Math.PI;
        }
        return new Vector3D2(this.UnwrapAngle(atanAngle), cosPhi);
    }
    
    /// <summary>
    /// Distance from the surface: with radius 2, a point 5 from Origin gives 3 and a point 0.5 away
    /// gives 1.5.
    /// </summary>
    internal override double __n0601cefde47c6fc8a4ec2b2e(Vector3D2 point) {
        double distance = System.Math.Sqrt((point - this.Origin).MagnitudeSquared());
        return System.Math.Abs(distance - this.radius);
    }
    
    /// <summary>
    /// u is a fraction of a full turn; v of 0 gives Origin plus (0, 0, radius).
    /// </summary>
    internal override Vector3D2 CreatePoint(double u, double v) {
        double angle = u * 2 * System.Math.PI;
        Vector3D2 direction = this.axisX * System.Math.Cos(angle) + this.axisY * System.Math.Sin(angle);
        double x = this.radius * System.Math.Sin(v) * direction.GetX();
        double y = this.radius * System.Math.Sin(v) * direction.GetY();
        double z = (this.radius * System.Math.Cos(v));
        return this.Origin + new Vector3D2(x, y, z);
    }
}
