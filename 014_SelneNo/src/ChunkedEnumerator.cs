/// <summary>
/// Walks the paged array backwards from its length down to index zero.
/// </summary>
internal sealed class ChunkedEnumerator<T> : BlockEnumerator<T> {
    public ChunkedEnumerator(PagedArray<T> array, bool flag) : base(array, flag) {
        Reset();
    }
    public ChunkedEnumerator(PagedArray<T> array, long index, bool flag) : this(array, flag) {
        Index(index);
        LoadBlock();
    }
    public override bool MoveNext() {
        // The index starts one past the end, so each step decrements first and stops once zero is
        // reached.
        if (Index() <= 0L) {
            return false;
        }
        long current = Index();
        Index(current - 1L);
        // A new page is loaded on the first step from the end, or when the index crosses a page
        // boundary or reaches zero, e.g. with page size 4, moving from 4 to 3 loads the page
        // holding 0..3.
        if (current == source.GetLength() || Index() == 0L || Index() / source.PageSize != (Index() + 1L) / source.PageSize) {
            LoadBlock();
        }
        return true;
    }
    public override void Reset() {
        Index(source.GetLength());
        SetBuffer(null);
    }
}
