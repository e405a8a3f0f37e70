/*
 * Captures a point from its parameters when OnCreated runs and exposes it through Origin; before
 * that, Origin returns the default point (0, 0).
 */
using System.Drawing;

internal sealed class OriginTracker : RecordParser4
{
    private PointF origin;

    public OriginTracker()
    {
    }

    protected override void OnCreated()
    {
        SetOrigin(GetParameters().bgwq());
    }

    public PointF Origin()
    {
        return origin;
    }

    private void SetOrigin(PointF value)
    {
        origin = value;
    }
}
