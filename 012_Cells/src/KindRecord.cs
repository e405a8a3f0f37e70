/// <summary>
/// Payload record of kind 4129 and size 2; its first payload byte holds the given value and the
/// second stays zero.
/// </summary>
internal sealed class KindRecord : PayloadRecord
{
    internal KindRecord(byte value)
    {
        SetKind((short)4129);
        SetSize((short)2);
        payload = new byte[2];
        payload[0] = value;
    }
}
