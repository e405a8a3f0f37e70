/// <summary>
/// Adds a sequence number to BufferPair; it is set at construction and only read afterward.
/// </summary>
internal sealed class ByteSegment2 : BufferPair
{
	private int sequenceNumber;

	public ByteSegment2(byte[] first, byte[] second, int count, int sequenceNumber)
		: base(first, second, count)
	{
		this.sequenceNumber = sequenceNumber;
	}

	public int GetSequenceNumber()
	{
		return sequenceNumber;
	}
}
