/// <summary>
/// Stores a point taken from its parameters when OnCreated runs; until then GetPosition returns the
/// default PointF (0, 0).
/// </summary>
internal sealed class PositionHolder : RecordParser4
{
    private System.Drawing.PointF position;

    public PositionHolder()
    {
    }

    protected override void OnCreated()
    {
        SetPosition(GetParameters().bgwq());
    }

    public System.Drawing.PointF GetPosition()
    {
        return position;
    }

    private void SetPosition(System.Drawing.PointF value)
    {
        position = value;
    }
}
