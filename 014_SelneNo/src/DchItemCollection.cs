/// <summary>
/// Holds a FrameInfo4 array by reference, with no copy; it is null until SetItems runs.
/// </summary>
internal sealed class DchItemCollection : ThumbnailInfo
{
    private FrameInfo4[] items;

    public DchItemCollection() {
    }

    public FrameInfo4[] GetItems() { return items; }

    public void SetItems(FrameInfo4[] items) {
        this.items = items;
    }
}
