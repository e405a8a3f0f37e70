/// <summary>
/// Holds three independent references: a MarkerCode, a SecondaryReference and a SegmentHandler.
/// Each is null until its setter is called, and each getter returns whatever was last stored, with
/// no checks between the three.
/// </summary>
internal sealed class ReferenceHolder3
{
    private MarkerCode primary;
    private SecondaryReference secondary;
    private SegmentHandler tertiary;

    public ReferenceHolder3()
    {
    }

    public MarkerCode GetPrimary()
    {
        return this.primary;
    }

    public void SetPrimary(MarkerCode value)
    {
        this.primary = value;
    }

    public SecondaryReference GetSecondary()
    {
        return this.secondary;
    }

    public void SetSecondary(SecondaryReference value)
    {
        this.secondary = value;
    }

    public SegmentHandler GetTertiary()
    {
        return this.tertiary;
    }

    public void SetTertiary(SegmentHandler value)
    {
        this.tertiary = value;
    }
}
