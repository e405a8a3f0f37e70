/// <summary>
/// Point with X, Y and Z values.
/// </summary>
internal sealed class Vector3D : ConvertedEntity
{
    private double x;

    private double y;

    private double z;

    /// <returns>Point X value</returns>
    public double X()
    {
        return x;
    }

    /// <param name="value">Point X value</param>
    public void SetX(double value) 
    {
        x = value;
    }

    /// <returns>Point Y value</returns>
    public double Y()
    {
        return y;
    }

    /// <param name="value">Point Y value</param>
    public void SetY(double value) 
    {
        y = value;
    }

    /// <returns>Point Z value</returns>
    public double Z()
    {
        return z;
    }

    /// <param name="value">Point Z value</param>
    public void SetZ(double value) 
    {
        z = value;
    }
}
