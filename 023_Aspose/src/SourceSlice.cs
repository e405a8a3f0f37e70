/// <summary>
/// Holds a component together with an offset and a length, all fixed when the slice is constructed.
/// </summary>
sealed class SourceSlice : RangeBase3
{
    private readonly int offset;

    private readonly ComponentInfo2 component;

    private readonly int length;

    public SourceSlice(ComponentInfo2 component, int offset, int length)
    {
        this.component = component;
        this.offset = offset;
        this.length = length;
    }
}
