/*
 * Stores a start point and an end point on top of RectangleHolder. Each getter returns its field,
 * and each setter overwrites it without checks.
 */
using ZenviNor;

internal sealed class PointPair : RectangleHolder
{
    private Point startPoint;
    private Point endPoint;

    public Point GetStartPoint()
    {
        return this.startPoint;
    }

    public void SetStartPoint(Point value)
    {
        this.startPoint = value;
    }

    public Point GetEndPoint()
    {
        return this.endPoint;
    }

    public void SetEndPoint(Point value)
    {
        this.endPoint = value;
    }
}
