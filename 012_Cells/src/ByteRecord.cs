/// <summary>
/// Two-byte record of kind 4197: the given byte, then zero.
/// </summary>
internal sealed class ByteRecord : PayloadRecord
{
	internal ByteRecord(byte value)
	{
		base.SetKind((short)4197);
		base.SetSize((short)2);
		this.payload = new byte[2];
		this.payload[0] = value;
	}
}
