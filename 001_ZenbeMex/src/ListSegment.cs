/// <summary>
/// Keeps a movable window over an existing list, with a start offset and a count, and bounds-checks
/// each index against the count. Moving the start keeps the end fixed, and SetLength clamps so the
/// window never passes the list's end.
/// </summary>
internal sealed class ListSegment<T0> {
    private readonly System.Collections.Generic.IList<T0> source;
    private int count;
    private int start;
    public ListSegment(System.Collections.Generic.IList<T0> list) {
        if (list == null) {
            throw new System.ArgumentNullException(StringTable.cgza(1247038910));
        }
        source = list;
        // While count is still zero, SetStart sees an end of 0, so the full length must be applied
        // afterwards.
        SetStart(0);
        SetLength(list.Count);
    }
    public T0 GetAt(int index) {
        if (index < 0 || index >= GetCount()) {
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247038891));
        }
        return source[GetStart() + index];
    }
    public void Advance(int offset) {
        SetStart(GetStart() + offset);
    }
    public void TrimEnd(int amount) {
        SetEnd(GetEnd() - amount);
    }
    public ListSegment<T0> Copy() {
        // The copy gets its own start and count but shares the same source list.
        return (ListSegment<T0>)MemberwiseClone();
    }
    public T0 First() {
        return GetAt(0);
    }
    public bool HasItems() {
        return GetCount() > 0;
    }
    public T0 Last() {
        return GetAt(GetCount() - 1);
    }
    public int GetStart() {
        return start;
    }
    public void SetStart(int value) {
        int end = GetEnd();
        // The end is read before start changes, so it stays fixed. A start beyond it is clamped:
        // with 10 items, Advance(20) gives start 10, count 0.
        start = value <= GetEnd() ? value : GetEnd();
        SetLength(end - start);
    }
    public int GetEnd() {
        return start + GetCount();
    }
    public void SetEnd(int value) {
        // With start 3 on 10 items, SetEnd(15) asks for length 12, which SetLength cuts to 7.
        SetLength(value < GetStart() ? 0 : value - start);
    }
    public int GetCount() {
        return count;
    }
    public void SetLength(int length) {
        count = GetStart() + length > GetSource().Count ? GetSource().Count - GetStart() : length;
    }
    public System.Collections.Generic.IList<T0> GetSource() {
        return source;
    }
}
