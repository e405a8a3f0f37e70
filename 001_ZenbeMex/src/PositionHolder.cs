/// <summary>
/// Keeps the point that ReadPosition reads through the base reader. GetPosition returns (0,0) until
/// ReadPosition has run.
/// </summary>
internal sealed class PositionHolder : ComponentBase2
{
    private System.Drawing.PointF m_position;

    public PositionHolder()
    {
        
    }

    protected override void ReadPosition()
    {
        SetPosition(GetReader().ReadPoint());
    }

    public System.Drawing.PointF GetPosition()
    {
        return m_position;
    }

    void SetPosition(System.Drawing.PointF value)
    {
        m_position = value;
    }
}
