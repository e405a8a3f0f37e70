/// <summary>
/// Mutable holder for an array of slot states, an offset, a length, an index array and a flags
/// integer. Each accessor reads or replaces its field directly. It does no checks or copying, and
/// keeps no consistency between the fields, so callers must keep the offset and length in line with
/// the arrays they set.
/// </summary>
internal sealed class ChunkTable {
    private SlotState[] entries;
    private int offset;
    private int length;
    private int[] indices;
    private int flags;
    internal SlotState[] GetEntries() {
        return entries;
    }
    internal void SetEntries(SlotState[] value) {
        entries = value;
    }
    internal int GetOffset() {
        return offset;
    }
    internal void SetOffset(int value) {
        offset = value;
    }
    internal int GetLength() {
        return length;
    }
    internal void SetLength(int value) {
        length = value;
    }
    internal int[] GetIndices() {
        return indices;
    }
    internal void SetIndices(int[] value) {
        indices = value;
    }
    internal int GetFlags() {
        return flags;
    }
    internal void SetFlags(int value) {
        flags = value;
    }
}
