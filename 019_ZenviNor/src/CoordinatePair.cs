/// <summary>
/// Holds two doubles that only the constructor sets, and exposes them through GetX and GetY.
/// </summary>
internal sealed class CoordinatePair : ObjectItem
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
        return this.x;
    }

    public double GetY()
    {
        return this.y;
    }
}
