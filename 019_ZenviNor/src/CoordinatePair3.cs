/// <summary>
/// Mutable pair of double coordinates with plain accessors and no validation.
/// </summary>
internal class CoordinatePair3
{
    private double x;
    private double y;

    public double GetX()
    {
        return x;
    }

    public void SetX(double a)
    {
        x = a;
    }

    public double GetY()
    {
        return y;
    }

    public void SetY(double a)
    {
        y = a;
    }
}
