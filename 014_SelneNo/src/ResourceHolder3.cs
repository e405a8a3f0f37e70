/// <summary>
/// Holds a PixelBuffer and a NodeBase in two independent slots; the empty constructor leaves both
/// at their defaults and the setters accept any value.
/// </summary>
internal sealed class ResourceHolder3
{
    private PixelBuffer primary;

    private NodeBase secondary;

    public ResourceHolder3()
    {
    }

    public PixelBuffer GetPrimary()
    {
        return primary;
    }

    public void SetPrimary(PixelBuffer value)
    {
        this.primary = value;
    }

    public NodeBase GetSecondary()
    {
        return this.secondary;
    }

    public void SetSecondary(NodeBase value)
    {
        this.secondary = value;
    }
}
