/// <summary>
/// Reuses one array across GetItems calls by passing it by reference to the inherited c; Reset
/// drops it.
/// </summary>
internal sealed class ResizableBuffer<T> : BufferBase<T> {
    private T[] items;
    public ResizableBuffer(Factory<T> factory) : base(factory) {
    }
    public override T[] GetItems(int count) {
        this.c(ref items, count);
        return items;
    }
    public override void Reset() {
        items = null;
    }
}
