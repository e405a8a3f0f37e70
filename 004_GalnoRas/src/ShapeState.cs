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
        ShapeState handlerResult = new ShapeState(false, false, false, 0, null, null);
        return handlerResult;
    }

    internal bool IsEnabled()
    {
        ShapeState self = this;
        bool result = self.enabled;
        return result;
    }

    internal void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }

    internal bool IsLocked()
    {
        ShapeState self = this;
        bool result = self.locked;
        return result;
    }

    internal void SetLocked(bool locked)
    {
        this.locked = locked;
    }

    internal bool IsVisible()
    {
        ShapeState self = this;
        bool result = self.visible;
        return result;
    }

    internal void SetVisible(bool visible)
    {
        this.visible = visible;
    }

    internal int Order()
    {
        ShapeState self = this;
        int result = self.order;
        return result;
    }

    internal void SetOrder(int order)
    {
        this.order = order;
    }

    internal System.Drawing.PointF[] Points()
    {
        ShapeState self = this;
        System.Drawing.PointF[] result = self.points;
        return result;
    }

    internal void SetPoints(System.Drawing.PointF[] points)
    {
        this.points = points;
    }

    internal float[] Weights()
    {
        ShapeState self = this;
        float[] result = self.weights;
        return result;
    }

    internal void SetWeights(float[] weights)
    {
        this.weights = weights;
    }
}
