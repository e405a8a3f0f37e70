/// <summary>
/// Wraps a buffer view in an ArraySlice. When MappingOptions.n is false or the view is whole, the
/// slice uses view.ToArray() directly with the view's offset and count. Otherwise a private array
/// of view.Count elements goes through IntArrayChunker.d with the view's array and becomes the
/// slice. ReleaseItem passes it back through IntArrayChunker.d toward the view unless
/// MappingOptions.t is set, then clears it.
/// </summary>
internal sealed class ArrayBridge<T> : LockingCursor<T> {

    private T[] copy;

    public ArrayBridge(ArraySource<T> source, SpanEnumerator<T> enumerator) : base(source, enumerator) {
    }

    protected override ArraySlice<T> CreateResult(BufferView<T> view) {
        if (!MappingOptions.n || view.IsWhole()) {
            this.copy = null;
            return new ArraySlice<T>(view.ToArray(), view.Offset, view.Count, ImageRegion.Empty());
        } else {
            this.copy = new T[view.Count];
            IntArrayChunker.d(view.ToArray(), view.Offset, this.copy, 0L, view.Count);
            return new ArraySlice<T>(this.copy, ImageRegion.Empty());
        }
    }

    protected override void ReleaseItem(BufferView<T> view) {
        if (this.copy != null) {
            if (!MappingOptions.t) {
                IntArrayChunker.d(this.copy, 0L, view.ToArray(), view.Offset, view.Count);
            }
            this.copy = null;
        }
    }
}
