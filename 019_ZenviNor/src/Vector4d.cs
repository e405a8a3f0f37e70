/// <summary>
/// Four-double value type; the three-argument constructor sets W to 0.0, the four-argument one sets
/// it explicitly.
/// </summary>
internal struct Vector4d
{
    internal double X;
    internal double Y;
    internal double Z;
    internal double W;

    internal Vector4d(double x, double y, double z)
    {
        X = x;
        Y = y;
        Z = z;
        W = 0.0;
    }

    internal Vector4d(double x, double y, double z, double w)
    {
        X = x;
        Y = y;
        Z = z;
        W = w;
    }
}
