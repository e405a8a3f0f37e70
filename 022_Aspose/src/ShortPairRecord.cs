/// <summary>
/// Record of two unsigned 16-bit values and a context; the one-argument constructor leaves both
/// values at zero.
/// </summary>
internal class ShortPairRecord {
    private ushort first;
    private ushort second;
    private RecordContext context;
    public ShortPairRecord(RecordContext context) {
        this.context = context;
    }
    public ShortPairRecord(ushort first, ushort second, RecordContext context) : this(context) {
        this.first = first;
        this.second = second;
    }
}
