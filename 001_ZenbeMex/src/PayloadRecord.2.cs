/// <summary>
/// Holds a raw byte block: Read fills it with erkl() bytes, and Write emits it, so Read must run
/// first.
/// </summary>
internal sealed class PayloadRecord : TableBase
{
    private byte[] payload;
    internal PayloadRecord(int d, int e) : base(d, e) { }
    internal override void Read(System.IO.BinaryReader reader) { payload = reader.ReadBytes(erkl()); }
    internal override void Write(System.IO.BinaryWriter writer) { writer.Write(payload); }
}
