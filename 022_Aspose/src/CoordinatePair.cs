/// <summary>
/// Stores a pair of doubles, x and y, that are set once in the constructor and then only read.
/// </summary>
internal sealed class CoordinatePair : ValueBase
{
    private double x;
    private double y;

    public CoordinatePair(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public double GetX()
    {
        return x;
    }

    public double GetY()
    {
        return y;
    }
}
