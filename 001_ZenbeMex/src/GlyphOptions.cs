/// <summary>
/// Immutable pair of a PointRecord2 array and a SlotItem array, whose getters return the same array
/// references the constructor received.
/// </summary>
internal sealed class GlyphOptions
{
    private readonly PointRecord2[] firstItems;
    private readonly SlotItem[] secondItems;

    public GlyphOptions(PointRecord2[] firstItems, SlotItem[] secondItems)
    {
        this.firstItems = firstItems;
        this.secondItems = secondItems;
    }

    public PointRecord2[] GetFirstItems()
    {
        return this.firstItems;
    }

    public SlotItem[] GetSecondItems()
    {
        return this.secondItems;
    }
}
