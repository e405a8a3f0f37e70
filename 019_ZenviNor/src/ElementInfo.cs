/// <summary>
/// Holds the fields of one element record as plain state with no logic of its own. Each getter and
/// setter reads or writes its field directly with no validation, so values are whatever the caller
/// last set. The name, data bytes and index array are stored and returned by reference, so changes
/// to an array after setting it, or to one handed back, show up in the record.
/// </summary>
internal sealed class ElementInfo : ShapeRecord5
{
    private short kind;

    private short level;

    private short slot;

    private RecordFlags header;

    private Int16Bounds owner;

    private string name;

    private byte[] data;

    private short[] indices;

    internal short GetKind() => this.kind;

    internal void SetKind(short a) => this.kind = a;

    internal short GetLevel() => this.level;

    internal void SetLevel(short a) => this.level = a;

    internal short GetSlot() => this.slot;

    internal void SetSlot(short a) => this.slot = a;

    internal RecordFlags GetHeader() => this.header;

    internal void SetHeader(RecordFlags a) => this.header = a;

    internal Int16Bounds GetOwner() => this.owner;

    internal void SetOwner(Int16Bounds a) => this.owner = a;

    internal string GetName() => this.name;

    internal void SetName(string a) => this.name = a;

    public byte[] GetData() => this.data;

    public void SetData(byte[] a) => this.data = a;

    internal short[] GetIndices() => this.indices;

    internal void SetIndices(short[] a) => this.indices = a;
}
