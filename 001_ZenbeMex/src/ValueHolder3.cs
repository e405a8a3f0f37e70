/// <summary>
/// Groups an index, a length, a BorderEdgeFlags source and an untyped payload; all four fields are
/// readonly, set in the constructor and exposed only through getters.
/// </summary>
internal sealed class ValueHolder3 {
    private readonly int index;
    private readonly int length;
    private readonly BorderEdgeFlags source;
    private readonly object payload;
    internal ValueHolder3(int index, int length, BorderEdgeFlags source, object payload) {
        this.index = index;
        this.length = length;
        this.source = source;
        this.payload = payload;
    }
    internal int GetIndex() {
        return index;
    }
    internal int GetLength() {
        return length;
    }
    internal BorderEdgeFlags GetSource() {
        return source;
    }
    internal object GetPayload() {
        return payload;
    }
}
