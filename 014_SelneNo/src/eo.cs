/// <summary>
/// Defines two operations: Project maps a point to a scalar, and Accumulate adds a weighted
/// contribution into an AccumulationBuffer at an index.
/// </summary>
internal abstract class CurveHandle
{
    public abstract double Project(double x, double y);
    public abstract void Accumulate(AccumulationBuffer buffer, int index, double weight);
}
internal sealed class DirectionalProjection : CurveHandle
{
    private UnitDirection direction;
    private readonly double length;
    public DirectionalProjection(UnitDirection direction)
    {
        this.direction = direction;
        // length is the norm of the normal, so Project returns a normalised dot product: normal
        // (3, 4) and point (1, 0) give 3 / 5 = 0.6.
        length = System.Math.Sqrt(this.direction.GetNormalX() * this.direction.GetNormalX() + this.direction.GetNormalY() * this.direction.GetNormalY());
    }
    public override double Project(double x, double y)
    {
        return (x * direction.GetNormalX() + y * direction.GetNormalY()) / length;
    }
    public override void Accumulate(AccumulationBuffer buffer, int index, double weight)
    {
        // Adds the unnormalised normal times weight, then marks the index as both closed and a
        // contour start.
        double x = direction.GetNormalX() * weight;
        double y = direction.GetNormalY() * weight;
        buffer.XCoords[index] += x;
        buffer.YCoords[index] += y;
        buffer.ContourClosed[index] = true;
        buffer.ContourStarts[index] = true;
    }
}
