/*
 * Derives bytes by hashing a 4-byte counter followed by a secret and optional info, producing one
 * digest output per counter value. Bind must run first, because it builds the counter block that
 * ReadBuffer reuses.
 */
using System;

internal sealed class CounterModeTransform2 : IBufferReader
{
	private readonly ByteWriter3 digest;
	private readonly int digestSize;
	private byte[] counterBlock;

	public CounterModeTransform2(ByteWriter3 digest)
	{
		this.digest = digest;
		digestSize = digest.Offset();
	}

	public void Bind(CipherParameters4 parameters)
	{
		KeyParameters2 keyParameters = parameters as KeyParameters2;
		if (!(parameters is KeyParameters2))
		{
			throw new ArgumentException(StringTable.GetString(1246045302));
		}
		byte[] secret = keyParameters.GetSecret();
		byte[] info = keyParameters.GetInfo();
		// Layout is 4 counter bytes, the secret, the info, then digestSize bytes of scratch space
		// for a final partial block.
		counterBlock = new byte[4 + secret.Length + (info == null ? 0 : info.Length) + digestSize];
		secret.CopyTo(counterBlock, 4);
		if (info != null)
		{
			info.CopyTo(counterBlock, 4 + secret.Length);
		}
	}

	public ByteWriter3 GetBufferRef()
	{
		return digest;
	}

	public int ReadBuffer(byte[] output, int offset, int length)
	{
		ArgumentChecker.CheckRange(output, offset, length, StringTable.GetString(1247080644));
		int inputLength = counterBlock.Length - digestSize;
		// The counter restarts at 1 on every call, so the same inputs and length give the same
		// output.
		uint counter = 1u;
		digest.Close();
		int end = offset + length;
		// For length 70 and digestSize 32 from offset 0, counters 1 and 2 write 64 bytes directly.
		// Counter 3 hashes into the scratch tail, and only 6 of its bytes are copied.
		int lastFullBlock = end - digestSize;
		while (offset <= lastFullBlock)
		{
			ByteWordConverter.WriteUInt32(counter++, counterBlock, 0);
			digest.Write(counterBlock, 0, inputLength);
			digest.ReadBlock(output, offset);
			offset += digestSize;
		}
		if (offset < end)
		{
			ByteWordConverter.WriteUInt32(counter, counterBlock, 0);
			digest.Write(counterBlock, 0, inputLength);
			digest.ReadBlock(counterBlock, inputLength);
			Array.Copy(counterBlock, inputLength, output, offset, end - offset);
		}
		return length;
	}
}
