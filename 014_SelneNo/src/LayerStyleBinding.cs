/// <summary>
/// An ElementContainer that pairs a layer slot holder with DXF entity data through plain getters
/// and setters, with no checks.
/// </summary>
internal sealed class LayerStyleBinding
    : ElementContainer
{
    private SlotHolder layer;
    private DxfEntityData style;

    public SlotHolder GetLayer()
    {
        return this.layer;
    }

    public void SetLayer(SlotHolder value)
    {
        this.layer = value;
    }

    public DxfEntityData GetStyle()
    {
        return this.style;
    }

    public void SetStyle(DxfEntityData value)
    {
        this.style = value;
    }
}
