/// <summary>
/// Stores the point that GetParameters().bgwq() returns when OnCreated runs, and Position returns
/// that stored point.
/// </summary>
internal sealed class PointAnchor2 : RecordParser4
{
    private System.Drawing.PointF position;
    public PointAnchor2()
    {
    }
    protected override void OnCreated()
    {
        SetPosition(GetParameters().bgwq());
    }
    public System.Drawing.PointF Position()
    {
        return position;
    }
    private void SetPosition(System.Drawing.PointF value)
    {
        position = value;
    }
}
