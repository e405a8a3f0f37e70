/// <summary>
/// Holds a direction as a unit vector: both setters scale the given vector, or the vector from a
/// start point to an end point, to length 1 before storing its components.
/// </summary>
internal sealed class UnitVector2D
{
    private double directionX;
    private double directionY;

    public double GetDirectionX()
    {
        return directionX;
    }

    public double GetDirectionY()
    {
        return directionY;
    }

    public void SetDirectionFromPoints(double startX, double startY, double endX, double endY)
    {
        Normalize(endX - startX, endY - startY, out directionX, out directionY);
    }

    public void SetDirection(double x, double y)
    {
        Normalize(x, y, out directionX, out directionY);
    }

    private static void Normalize(double x, double y, out double normalizedX, out double normalizedY)
    {
        double length = System.Math.Sqrt(x * x + y * y);
        normalizedX = x / length;
        normalizedY = y / length;
    }
}
