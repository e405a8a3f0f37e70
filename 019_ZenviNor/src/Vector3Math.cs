/// <summary>
/// Maps a vector from a basis, given by an x axis and a z axis, into outer coordinates; a null x
/// axis counts as (1, 0, 0) and a null z axis as (0, 0, 1). ApplyBasisTransform rewrites vector in
/// place as x·xAxis + y·yAxis + z·zAxis and derives yAxis with Cross when it is null. MultiplyBasis
/// maps otherX and otherZ the same way and writes the results into xAxis and zAxis, whose ref
/// parameters also hand any defaulted axis back to the caller. Cross returns b × a, so
/// Cross((1,0,0), (0,0,1)) gives (0, 1, 0).
/// </summary>
internal sealed class Vector3Math
{
    public static void ApplyBasisTransform(Vector34 vector, Vector34 xAxis, Vector34 yAxis, Vector34 zAxis)
    {
        EnsureAxes(ref xAxis, ref zAxis);
        if (yAxis == null)
        {
            yAxis = Cross(xAxis, zAxis);
        }

        double x = xAxis.GetX() * vector.GetX() + yAxis.GetX() * vector.GetY() + zAxis.GetX() * vector.GetZ(), y = xAxis.GetY() * vector.GetX() + yAxis.GetY() * vector.GetY() + zAxis.GetY() * vector.GetZ(), z = xAxis.GetZ() * vector.GetX() + yAxis.GetZ() * vector.GetY() + zAxis.GetZ() * vector.GetZ();
        vector.SetCoordinates(x, y, z);
    }

    public static void MultiplyBasis(ref Vector34 xAxis, ref Vector34 zAxis, Vector34 otherX, Vector34 otherZ)
    {
        EnsureAxes(ref xAxis, ref zAxis);
        var yAxis = Cross(xAxis, zAxis);
        EnsureAxes(ref otherX, ref otherZ);
        double newXx = xAxis.GetX() * otherX.GetX() + yAxis.GetX() * otherX.GetY() + zAxis.GetX() * otherX.GetZ(), newXy = xAxis.GetY() * otherX.GetX() + yAxis.GetY() * otherX.GetY() + zAxis.GetY() * otherX.GetZ(), newXz = xAxis.GetZ() * otherX.GetX() + yAxis.GetZ() * otherX.GetY() + zAxis.GetZ() * otherX.GetZ(), newZx = xAxis.GetX() * otherZ.GetX() + yAxis.GetX() * otherZ.GetY() + zAxis.GetX() * otherZ.GetZ(), newZy = xAxis.GetY() * otherZ.GetX() + yAxis.GetY() * otherZ.GetY() + zAxis.GetY() * otherZ.GetZ(), newZz = xAxis.GetZ() * otherZ.GetX() + yAxis.GetZ() * otherZ.GetY() + zAxis.GetZ() * otherZ.GetZ();
        xAxis.SetCoordinates(newXx, newXy, newXz);
        zAxis.SetCoordinates(newZx, newZy, newZz);
    }

    private static Vector34 Cross(Vector34 a, Vector34 b)
    {
        double x = b.GetY() * a.GetZ() - b.GetZ() * a.GetY(), y = b.GetZ() * a.GetX() - b.GetX() * a.GetZ(), z = b.GetX() * a.GetY() - b.GetY() * a.GetX();
        var result = new Vector34(x, y, z);
        return result;
    }

    private static void EnsureAxes(ref Vector34 xAxis, ref Vector34 zAxis)
    {
        if (xAxis == null)
        {
            xAxis = new Vector34(1, 0, 0);
        }

        if (zAxis == null)
        {
            zAxis = new Vector34(0, 0, 1);
        }
    }
}
