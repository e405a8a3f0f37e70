/// <summary>
/// A plain three-component vector.
/// </summary>
internal struct Vector
{
    /// <summary>
    /// A value type, so assignment copies all three components.
    /// </summary>
    public double
        X,
        Y,
        Z;
    public Vector(double x, double y, double z)
    {
        X = x;
        Y = y;
        Z = z;
    }
}
