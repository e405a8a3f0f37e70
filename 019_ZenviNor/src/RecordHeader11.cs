/// <summary>
/// Holds three 16-bit header values, an array of DimensionsRecord entries and a 16-bit count. The
/// setters store values without checks, so count is not tied to the array's length, and GetEntries
/// returns the stored array itself.
/// </summary>
internal sealed class RecordHeader11 : ShallowCloneable
{
    private ushort index;
    private ushort flags;
    private ushort version;
    private DimensionsRecord[] entries;
    private ushort count;

    internal ushort GetIndex() => this.index;

    internal void SetIndex(ushort a) => this.index = a;

    internal ushort GetFlags() => this.flags;

    internal void SetFlags(ushort a) => this.flags = a;

    internal ushort GetVersion() => this.version;

    internal void SetVersion(ushort a) => this.version = a;

    internal DimensionsRecord[] GetEntries() => this.entries;

    internal void SetEntries(DimensionsRecord[] a) => this.entries = a;

    internal ushort GetCount() => this.count;

    internal void SetCount(ushort a) => this.count = a;
}
