/*
 * Wraps a CipherAdapter created from a pooled name and feeds byte ranges into it. UpdateAndCopy
 * first copies the input to a separate output range, logging a message, and then updates.
 * GetDigest returns Final().
 */
using System;

internal sealed class HashAccumulator
{
	private CipherAdapter cipher;

	public HashAccumulator()
	{
		cipher = new CipherAdapter(StringPool.Lookup(-187695790));
	}

	public void Reset()
	{
		cipher.Finish();
	}

	public void UpdateAndCopy(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
	{
		// No copy is made when output is null or is exactly the input range.
		if (output != null && (input != output || inputOffset != outputOffset))
		{
			ErrorLogger.bxtg(StringPool.Lookup(-187858038));
			Array.Copy(input, inputOffset, output, outputOffset, length);
		}
		cipher.Update(input, inputOffset, length);
	}

	public void Update(byte[] input, int offset, int length)
	{
		cipher.Update(input, offset, length);
	}

	public byte[] GetDigest()
	{
		return cipher.Final();
	}

	public byte[] Finish(byte[] input)
	{
		return cipher.Transform(input);
	}
}
