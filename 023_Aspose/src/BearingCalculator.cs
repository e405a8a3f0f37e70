/// <summary>
/// Returns an AngleResult holding the direction from origin to target in degrees, measured from the
/// positive X axis; reference only matters in that its distance from origin must be nonzero.
/// </summary>
internal sealed class BearingCalculator
{
    public static AngleResult ComputeBearing(Offset origin, Offset target, Offset reference)
    {
        var result = new AngleResult();
        if (origin.GetX() < target.GetX() && origin.GetY() == target.GetY())
        {
            return result;
        }
        double targetDistance = GeometryMath.Distance(origin, target);
        double referenceDistance = GeometryMath.Distance(origin, reference);
        if (targetDistance <= 0.0 || referenceDistance <= 0.0)
        {
            return result;
        }
        double angle = System.Math.Asin((double)(target.GetY() - origin.GetY()) / targetDistance);
        if (target.GetX() < origin.GetX())
        {
            // Asin only covers -90..90 degrees, so targets to the left are mirrored; for example,
            // a target at (-1,0) from the origin gives π, which is 180 degrees.
            angle = 3.1415926535897931 - angle;
        }
        result.d((float)GeometryMath.ToDegrees(angle), PointConverter.Sanitize(origin));
        return result;
    }
}
