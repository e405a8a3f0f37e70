/// <summary>
/// Holds a source identifier, a length and data and checksum byte arrays, all set once in the
/// constructor. The length is stored as given rather than taken from data, and the getters return
/// the stored arrays themselves, so their contents can still be changed.
/// </summary>
internal sealed class KeyedPayload : BinaryPayloadBase
{
	public KeyedPayload(ObjectIdentifier source, int length, byte[] data, byte[] checksum)
	{
		this.source = source;
		this.length = length;
		this.data = data;
		this.checksum = checksum;
	}

	public ObjectIdentifier GetSource()
	{
		return this.source;
	}

	public int GetLength()
	{
		return this.length;
	}

	public byte[] GetData()
	{
		return this.data;
	}

	public byte[] GetChecksum()
	{
		return this.checksum;
	}

	private readonly ObjectIdentifier source;

	private readonly int length;

	private readonly byte[] data;

	private readonly byte[] checksum;
}
