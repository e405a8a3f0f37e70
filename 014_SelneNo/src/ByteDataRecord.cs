/*
 * Holds a signature and a byte payload for BlockStreamWriter, which reads and replaces them
 * through the three overrides.
 */
using System;

internal class ByteDataRecord : BlockStreamWriter
{
	private int signature;

	protected byte[] payload;

	public ByteDataRecord(int signature, byte[] bytes)
	{
		if (bytes == null)
			throw new ArgumentNullException(StringDecoder.DecodeString(312994529));

		this.signature = signature;
		// Copying keeps later changes to the caller's array out of the payload.
		this.payload = new byte[bytes.Length];
		Array.Copy(bytes, this.payload, bytes.Length);
	}

	public ByteDataRecord(int signature)
	{
		this.signature = signature;
	}

	protected override int GetSignature()
	{
		return this.signature;
	}

	protected override void SetSignature(int value)
	{
		this.signature = value;
	}

	protected override byte[] GetPayload()
	{
		return this.payload;
	}
}
