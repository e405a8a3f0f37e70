/// <summary>
/// Wraps a byte array and sets its owner kind to ByteBuffer.
/// </summary>
internal sealed class ByteBufferObject : ReferencedObject
{
	public ByteBufferObject(byte[] data) : base(data)
	{
		SetOwner(RecordKind2.ByteBuffer);
	}
}
