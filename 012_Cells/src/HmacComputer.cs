/*
 * Computes keyed authentication tags in the HMAC pattern over Sha1Hasher. SetKey builds pre-keyed
 * inner and outer hash states, Update feeds message bytes into the working digest, and Finish
 * produces the tag. Finish then reloads the inner state so another message can follow under the
 * same key. SetKey must run before Update or Finish.
 */
using System;

internal sealed class HmacComputer
{
	private readonly int hashSize;

	private readonly int blockSize;

	private Sha1Hasher innerState;

	private Sha1Hasher outerState;

	private readonly byte[] inputPad;

	private readonly byte[] outputBuffer;

	private readonly Sha1Hasher digest = new Sha1Hasher();

	public HmacComputer()
	{
		hashSize = digest.HashSize();
		blockSize = digest.BlockSize();
		inputPad = new byte[blockSize];
		outputBuffer = new byte[blockSize + hashSize];
	}

	public void SetKey(byte[] key)
	{
		digest.Reset();
		int keyLength = key.Length;
		// A key longer than one block is hashed and its hash used as the key. A shorter key is
		// zero-padded: with a 64-byte block, a 10-byte key leaves bytes 10 to 63 zero.
		if (keyLength > blockSize)
		{
			digest.Write(key, 0, keyLength);
			digest.FinalizeHash(inputPad, 0);
			keyLength = hashSize;
		}
		else
		{
			Array.Copy(key, 0, inputPad, 0, keyLength);
		}
		Array.Clear(inputPad, keyLength, blockSize - keyLength);
		Array.Copy(inputPad, 0, outputBuffer, 0, blockSize);
		// 54 and 92 (0x36 and 0x5C) are the HMAC inner and outer pad bytes.
		XorPad(inputPad, blockSize, 54);
		XorPad(outputBuffer, blockSize, 92);
		outerState = digest.Clone();
		outerState.Write(outputBuffer, 0, blockSize);
		digest.Write(inputPad, 0, inputPad.Length);
		innerState = digest.Clone();
	}

	public int HashSize()
	{
		return hashSize;
	}

	public void Update(byte[] input, int offset, int length)
	{
		digest.Write(input, offset, length);
	}

	public int Finish(byte[] output, int offset)
	{
		// The inner hash lands after the outer-pad copy in outputBuffer, and that hash is then run
		// through the saved outer state to form the tag.
		digest.FinalizeHash(outputBuffer, blockSize);
		digest.LoadState(outerState);
		digest.Write(outputBuffer, blockSize, digest.HashSize());
		int result = digest.FinalizeHash(output, offset);
		Array.Clear(outputBuffer, blockSize, hashSize);
		digest.LoadState(innerState);
		return result;
	}

	private static void XorPad(byte[] pad, int length, byte mask)
	{
		for (int i = 0; i < length; i++)
		{
			pad[i] ^= mask;
		}
	}
}
