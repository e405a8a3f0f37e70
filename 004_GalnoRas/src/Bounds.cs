/// <summary>
/// Holds a position (x, y), a scale and a rotation as four mutable doubles, each read and written
/// through its own accessor pair. The constructor passes all four values through the setters, which
/// store them unchanged with no range checks.
/// </summary>
internal sealed class Bounds : ITransformValues, ComparisonStateBase
{
    private double x;
    private double y;
    private double scale;
    private double rotation;

    public Bounds(double x, double y, double scale, double rotation)
    {
        SetX(x);
        SetY(y);
        SetScale(scale);
        SetRotation(rotation);
    }

    public void SetX(double value)
    {
        x = value;
    }

    public double X()
    {
        return x;
    }

    public void SetY(double value)
    {
        y = value;
    }

    public double Y()
    {
        return y;
    }

    public double Scale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public double Rotation()
    {
        return rotation;
    }

    public void SetRotation(double value)
    {
        rotation = value;
    }
}
