/// <summary>
/// Immutable pair of an integer type tag and a byte array payload, which is stored and returned as
/// the same reference.
/// </summary>
internal sealed class BinaryChunk
{
	protected readonly int typeTag;

	protected readonly byte[] payload;

	public BinaryChunk(int tag, byte[] data)
	{
		typeTag = tag;
		payload = data;
	}

	public int TypeTag()
	{
		return typeTag;
	}

	public byte[] Payload()
	{
		return payload;
	}
}
