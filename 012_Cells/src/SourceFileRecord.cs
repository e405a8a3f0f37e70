/// <summary>
/// A two-byte record of kind 4124 whose first payload byte is value and whose second byte stays
/// zero.
/// </summary>
internal sealed class SourceFileRecord : PayloadRecord
{
    internal SourceFileRecord(byte value)
    {
        SetKind(4124);
        SetSize(2);
        payload = new byte[2];
        payload[0] = value;
    }
}
