/// <summary>
/// Creates a record of kind 89 with a declared size of 4 and a zero-filled 4-byte payload.
/// </summary>
internal sealed class ProtocolPacket : PayloadRecord
{
    internal ProtocolPacket()
    {
        this.SetKind((short)89);
        this.SetSize((short)4);
        this.payload = new byte[4];
    }
}
