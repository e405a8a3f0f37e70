/// <summary>
/// Abstract window described by Offset and Count over an element array; CoversWhole is true only
/// when the window starts at 0 and spans every element GetElements returns.
/// </summary>
internal abstract class ArraySlice<T> {
    public readonly long Offset;
    public readonly long Count;
    public abstract T[] GetElements();
    public abstract object GetBoxedValue();
    public abstract ArraySlice<T> Skip(long count);
    public abstract ArraySlice<T> Take(long count);
    protected ArraySlice(long offset, long count) {
        Offset = offset;
        Count = count;
    }
    public bool CoversWhole() {
        return Offset == 0L && Count == GetElements().Length;
    }
}
