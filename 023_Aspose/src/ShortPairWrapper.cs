/// <summary>
/// Extends a parent state with two short values, both starting at zero, each read and written
/// through its own getter and setter.
/// </summary>
internal sealed class ShortPairWrapper : ParentState {
    private short first;
    private short second;
    internal ShortPairWrapper(ParentState parent) : base(parent) {
    }
    internal short GetFirst() {
        return first;
    }
    internal void SetFirst(short value) {
        first = value;
    }
    internal short GetSecond() {
        return second;
    }
    internal void SetSecond(short value) {
        second = value;
    }
}
