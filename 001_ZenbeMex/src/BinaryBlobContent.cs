/*
 * Holds a byte payload that passes through ByteArrayHelper.achy when it is stored and again when
 * it is returned; GetPayloadCopy simply delegates to GetPayload.
 */
using ZenbeMex;

internal sealed class BinaryBlobContent : qdv
{
	internal byte[] payloadBytes;

	public BinaryBlobContent(iyx owner, byte[] payload)
		: base(false, owner)
	{
		payloadBytes = ByteArrayHelper.achy(payload);
	}

	public byte[] GetPayload()
	{
		return ByteArrayHelper.achy(payloadBytes);
	}

	public byte[] GetPayloadCopy()
	{
		return GetPayload();
	}
}
