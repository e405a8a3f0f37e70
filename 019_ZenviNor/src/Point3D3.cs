/// <summary>
/// A mutable 3D point with double X, Y and Z fields.
/// </summary>
internal struct Point3D3
{
    public double X;
    public double Y;
    public double Z;

    public Point3D3(double x, double y, double z)
    {
        X = x;
        Y = y;
        Z = z;
    }
}
