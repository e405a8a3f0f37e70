/*
 * Fills a caller's buffer by passing a shared secret, a four-byte big-endian counter and optional
 * extra data through an IByteStream, round after round, in the counter-based key-derivation
 * pattern. WriteHeader must run first to set the secret, and the extra data where present, from a
 * ByteDataPair or a KeyParameter2. WriteBytes then produces output of the requested length.
 */
using System;

internal abstract class DecoderBase2 : IStreamWriter
{
	private int counterStart;

	private IByteStream digest;

	private byte[] sharedSecret;

	private byte[] otherInfo;

	protected DecoderBase2(int blockStart, IByteStream transform)
	{
		counterStart = blockStart;
		digest = transform;
	}

	public void WriteHeader(CipherParameters3 parameters)
	{
		ByteDataPair pair = parameters as ByteDataPair;
		if (pair != null)
		{
			sharedSecret = pair.GetFirstData();
			otherInfo = pair.GetSecondData();
			return;
		}
		KeyParameter2 key = parameters as KeyParameter2;
		if (key != null)
		{
			sharedSecret = key.GetKey();
			otherInfo = null;
			return;
		}
		throw new ArgumentException(StringTable2.Lookup(-2077764428));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IByteStream GetWriter()
	{
		return digest;
	}

	public int WriteBytes(byte[] bytes, int offset, int length)
	{
		ArgumentChecks.CheckBuffer(bytes, offset, length, StringTable2.Lookup(-2076847580));
		long num = length;
		// The value from GetPosition() serves as the output size of one round.
		int num2 = digest.GetPosition();
		if (num > 8589934591L)
		{
			throw new ArgumentException(StringTable2.Lookup(-2078011835));
		}
		// Example: length 50 with a round size of 20 gives 3 rounds copying 20, 20 and 10 bytes;
		// length 0 gives no rounds, and only Flush runs.
		int num3 = (int)((num + num2 - 1) / num2);
		byte[] array = new byte[num2];
		byte[] array2 = new byte[4];
		EndianBitConverter.WriteUInt32BigEndianAt((uint)counterStart, array2, 0);
		uint num4 = (uint)((long)counterStart & -256L);
		for (int i = 0; i < num3; i++)
		{
			digest.WriteChunk(sharedSecret, 0, sharedSecret.Length);
			digest.WriteChunk(array2, 0, 4);
			if (otherInfo != null)
			{
				digest.WriteChunk(otherInfo, 0, otherInfo.Length);
			}
			digest.ReadInto(array, 0);
			if (length > num2)
			{
				Array.Copy(array, 0, bytes, offset, num2);
				offset += num2;
				length -= num2;
			}
			else
			{
				Array.Copy(array, 0, bytes, offset, length);
			}
			// Only the low counter byte is bumped. When it wraps to 0, num4 (counterStart with its
			// low byte cleared) grows by 256 and the whole counter is rewritten, which carries
			// into the upper bytes.
			byte b = ++array2[3];
			if (b == 0)
			{
				num4 += 256;
				EndianBitConverter.WriteUInt32BigEndianAt(num4, array2, 0);
			}
		}
		digest.Flush();
		// The requested length is returned, not the number of bytes hashed.
		return (int)num;
	}
}
