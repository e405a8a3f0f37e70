/*
 * Computes a 20-byte keyed code over the bytes written to it. Attach stores a key and an IV and
 * calls Flush, which builds a 256-entry permutation from both and zeroes the counters. Each
 * WriteByte advances the permutation, folds the byte into a chain of four values, and XORs those
 * values into a 32-byte table. ReadBytes mixes the table back into the permutation, emits 20
 * bytes, and calls Flush again, so the same instance can start a new code with the same key and
 * IV.
 */
using System;

/// <summary>Computes a keyed code over the written bytes.</summary>
internal sealed class Rc4Cipher : ITextStream
{
	/// <summary>
	/// Cycles through 0, 4, 8 … 28 as UpdateTable advances it, and wraps back to 0.
	/// </summary>
	private byte mTableIndex;
	private byte mPermutationIndex;
	private byte[] mPermutation;
	private byte mState;
	private byte[] mIv;
	private byte[] mKey;
	private byte mX1;
	private byte mX2;
	private byte mX3;
	private byte mX4;
	private readonly byte[] mTable = new byte[32];

	public Rc4Cipher()
	{
	}

	public int ReadBytes(byte[] output, int offset)
	{
		for (int i = 1; i < 25; i++)
		{
			// In C#, + binds tighter than &, so each index here is (sum) & 255.
			mState = mPermutation[mState + mPermutation[mPermutationIndex & 255] & 255];
			// These 24 rounds take no input and mix in the round number i instead.
			mX4 = mPermutation[mX4 + mX3 + i & 255];
			mX3 = mPermutation[mX3 + mX2 + i & 255];
			mX2 = mPermutation[mX2 + mX1 + i & 255];
			mX1 = mPermutation[mX1 + mState + i & 255];
			UpdateTable();
			Swap(mPermutationIndex, mState);
			mPermutationIndex++;
		}

		// 768 iterations make three full passes over the permutation, each one mixing in the
		// 32-byte table.
		for (int i = 0; i < 768; i++)
		{
			mState = mPermutation[mState + mPermutation[i & 255] + mTable[i & 31] & 255];
			Swap(i & 255, mState);
		}

		byte[] result = new byte[20];
		for (int i = 0; i < 20; i++)
		{
			mState = mPermutation[mState + mPermutation[i & 255] & 255];
			result[i] = mPermutation[mPermutation[mPermutation[mState & 255] & 255] + 1 & 255];
			Swap(i & 255, mState);
		}

		// The output array must have room for 20 bytes starting at offset, or Array.Copy throws.
		Array.Copy(result, 0, output, offset, result.Length);
		// The reset comes after the copy, so the code is returned first and the state then starts
		// over for the next message.
		Flush();
		return result.Length;
	}

	public string ReadText
	{
		get { return "OFB"; }
	}

	public int GetPosition()
	{
		// Matches the 20 bytes that ReadBytes writes.
		return 20;
	}

	public void Attach(ICipherParameters cipherParameters)
	{
		ByteWrapper2 parameters = cipherParameters as ByteWrapper2;
		if (parameters == null)
			throw new ArgumentException(StringTable2.Lookup(-2077768694), StringTable2.Lookup(-2077768616));

		KeyParameter keyParameter = parameters.GetInner() as KeyParameter;
		if (keyParameter == null)
			throw new ArgumentException(StringTable2.Lookup(-2077768619), StringTable2.Lookup(-2077768549));

		int keyLength = keyParameter.crcg();
		// Both the key length and the IV length must be from 16 to 64 inclusive.
		if (keyLength < 16 || keyLength > 64)
			throw new ArgumentException("block size must be at least 16 bits, no greater than 64");

		int ivLength = parameters.GetLength();
		if (ivLength < 16 || ivLength > 64)
			throw new ArgumentException(StringTable2.Lookup(-2077765481));

		mKey = keyParameter.crcf();
		mIv = parameters.ToArray();
		// The key and IV must be stored before this call, because Flush rebuilds the permutation
		// from them.
		Flush();
	}

	private void InitPermutation(byte[] key, byte[] iv)
	{
		mPermutationIndex = 0;
		mState = 0;
		mPermutation = new byte[256];
		for (int i = 0; i < 256; i++)
			mPermutation[i] = (byte)i;

		// The key is mixed in first and the IV second, both starting from the identity
		// permutation. MixKey updates mState by reference.
		Rc4Cipher3.MixKey(mPermutation, ref mState, key);
		Rc4Cipher3.MixKey(mPermutation, ref mState, iv);
	}

	public void Flush()
	{
		InitPermutation(mKey, mIv);
		mPermutationIndex = 0;
		mTableIndex = mX1 = mX2 = mX3 = mX4 = 0;
		Array.Clear(mTable, 0, mTable.Length);
	}

	public void WriteByte(byte input)
	{
		byte permuted = mPermutation[mPermutationIndex];
		mState = mPermutation[mState + permuted & 255];
		// The transformed byte, not the raw input, feeds mX1 below, so the code depends on the
		// whole input sequence.
		byte encrypted = (byte)(input ^ mPermutation[mPermutation[mPermutation[mState]] + 1 & 255]);
		mX4 = mPermutation[mX4 + mX3 & 255];
		mX3 = mPermutation[mX3 + mX2 & 255];
		mX2 = mPermutation[mX2 + mX1 & 255];
		mX1 = mPermutation[mX1 + mState + encrypted & 255];
		UpdateTable();
		Swap(mPermutationIndex, mState);
		// As a byte, the index wraps from 255 to 0.
		mPermutationIndex++;
	}

	public void WriteBytes(byte[] input, int offset, int length)
	{
		ArgumentChecks.daag(input, offset, length, "input");

		for (int i = 0; i < length; i++)
			WriteByte(input[offset + i]);
	}

	private void UpdateTable()
	{
		// For example, when mTableIndex is 28, the values land in slots 28, 29, 30 and 31, and the
		// index becomes 0.
		mTable[mTableIndex & 31] ^= mX1;
		mTable[mTableIndex + 1 & 31] ^= mX2;
		mTable[mTableIndex + 2 & 31] ^= mX3;
		mTable[mTableIndex + 3 & 31] ^= mX4;
		mTableIndex = (byte)(mTableIndex + 4 & 31);
	}

	private void Swap(int first, int second)
	{
		byte b = mPermutation[first];
		mPermutation[first] = mPermutation[second];
		mPermutation[second] = b;
	}
}
