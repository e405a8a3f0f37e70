/// <summary>
/// Mutable holder of drawing flags, a line style and a weight; Clone copies every field value into
/// a new instance.
/// </summary>
internal sealed class RenderState
{
    private bool enabled;
    private bool visible;
    private bool locked;
    private Border3 lineStyle;
    private double weight;

    public RenderState()
    {
    }

    internal RenderState Clone()
    {
        return (RenderState)MemberwiseClone();
    }

    internal bool IsEnabled() { return enabled; }
    internal void SetEnabled(bool v) { enabled = v; }
    internal bool IsVisible() { return visible; }
    internal void SetVisible(bool v) { visible = v; }
    internal bool IsLocked() { return locked; }
    internal void SetLocked(bool v) { locked = v; }
    internal Border3 GetLineStyle() { return lineStyle; }
    internal void SetLineStyle(Border3 v) { lineStyle = v; }
    internal double GetWeight() { return weight; }
    /// <summary>
    /// Zero, negative and NaN weights all fail the test, so the previous weight is kept.
    /// </summary>
    internal void SetWeight(double v) { if (v > 0) { weight = v; } }
}
