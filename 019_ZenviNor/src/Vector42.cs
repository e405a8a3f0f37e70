/// <summary>
/// A mutable four-component vector with public double fields X, Y, Z and W, either all zero or
/// given.
/// </summary>
internal sealed class Vector42
{
    public double X;
    public double Y;
    public double Z;
    public double W;

    public Vector42()
    {
        this.X = 0;
        this.Y = 0;
        this.Z = 0;
        this.W = 0;
    }

    public Vector42(double x, double y, double z, double w)
    {
        this.X = x;
        this.Y = y;
        this.Z = z;
        this.W = w;
    }
}
