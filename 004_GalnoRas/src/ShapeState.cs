/// <summary>
/// Holds the mutable state of one shape: three flags, an integer order, and a point array and a
/// weight array, each read and written through its own accessor pair. The constructor passes every
/// argument through the setters. CreateEmpty yields all flags false, order 0 and both arrays null,
/// so callers must check the arrays for null before using them. Arrays are stored by reference, so
/// a caller that changes an array it passed in or got back also changes this state.
/// </summary>
internal sealed class ShapeState
{
    private bool enabled;

    private bool locked;

    private bool visible;

    private int order;

    private System.Drawing.PointF[] points;

    private float[] weights;

    internal ShapeState(bool enabled, bool locked, bool visible, int order, System.Drawing.PointF[] points,
                 float[] weights)
    {
        SetEnabled(enabled);
        SetLocked(locked);
        SetVisible(visible);
        SetOrder(order);
        SetPoints(points);
        SetWeights(weights);
    }

    internal static ShapeState CreateEmpty()
    {
        return new ShapeState(false, false, false, 0, null, null);
    }

    internal bool IsEnabled()
    {
        ShapeState self = this;
        return self.enabled;
    }

    internal void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }

    internal bool IsLocked()
    {
        ShapeState self = this;
        return self.locked;
    }

    internal void SetLocked(bool locked)
    {
        this.locked = locked;
    }

    internal bool IsVisible()
    {
        ShapeState self = this;
        return self.visible;
    }

    internal void SetVisible(bool visible)
    {
        this.visible = visible;
    }

    internal int Order()
    {
        ShapeState self = this;
        return self.order;
    }

    internal void SetOrder(int order)
    {
        this.order = order;
    }

    internal System.Drawing.PointF[] Points()
    {
        ShapeState self = this;
        return self.points;
    }

    internal void SetPoints(System.Drawing.PointF[] points)
    {
        this.points = points;
    }

    internal float[] Weights()
    {
        ShapeState self = this;
        return self.weights;
    }

    internal void SetWeights(float[] weights)
    {
        this.weights = weights;
    }
}
