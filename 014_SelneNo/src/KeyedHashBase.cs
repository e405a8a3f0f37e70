/*
 * Computes a keyed hash in the HMAC pattern with two digests. Data goes to innerHash after the
 * inner pad; FinalBlock then feeds the outer pad and the inner digest to outerHash. SetKey has to
 * run before any data, since it creates and fills both pads from the key.
 */
using System;

internal abstract class KeyedHashBase : ByteTransform
{
	private bool innerStarted;

	private byte[] innerPad;

	private byte[] outerPad;

	protected byte[] key;

	internal BufferedDigest innerHash;

	internal BufferedDigest outerHash;

	private int blockSize = 64;

	protected override void ReleaseResources(bool disposing)
	{
		if (disposing)
		{
			if (key != null)
			{
				Array.Clear(key, 0, key.Length);
			}
			key = null;
			if (innerPad != null)
			{
				Array.Clear(innerPad, 0, innerPad.Length);
			}
			if (outerPad != null)
			{
				Array.Clear(outerPad, 0, outerPad.Length);
			}
		}
		base.ReleaseResources(disposing);
	}

	/// <summary>
	/// The inner pad is fed lazily on the first block, so that after Reset or FinalBlock the next
	/// message starts with it again.
	/// </summary>
	protected override void WriteBlock(byte[] data, int offset, int count)
	{
		if (!innerStarted)
		{
			innerHash.Update(innerPad, 0, innerPad.Length);
			innerStarted = true;
		}
		innerHash.Update(data, offset, count);
	}

	protected override byte[] FinalBlock()
	{
		if (!innerStarted)
		{
			innerHash.Update(innerPad, 0, innerPad.Length);
			innerStarted = true;
		}
		byte[] innerDigest = innerHash.GetDigest();
		outerHash.Update(outerPad, 0, outerPad.Length);
		outerHash.Update(innerDigest, 0, innerDigest.Length);
		// Clears the flag so the next message begins with the inner pad.
		innerStarted = false;
		return outerHash.GetDigest();
	}

	internal override void Reset()
	{
		innerHash.Reset();
		outerHash.Reset();
		innerStarted = false;
	}

	internal void SetKey(byte[] value)
	{
		if (innerPad == null)
		{
			innerPad = new byte[GetBlockSize()];
		}
		if (outerPad == null)
		{
			outerPad = new byte[GetBlockSize()];
		}
		// Keys longer than the block size are replaced by their innerHash digest; shorter keys are
		// copied as they are.
		if (value.Length <= GetBlockSize())
		{
			key = (byte[])value.Clone();
		}
		else
		{
			key = innerHash.ComputeHash(value);
		}
		FillPads();
	}

	internal byte[] GetKey()
	{
		return (byte[])key.Clone();
	}

	/// <summary>
	/// Each pad is a block-sized constant XORed with the key over the key's length; bytes past the
	/// key keep the constant, as if the key were zero-padded.
	/// </summary>
	private void FillPads()
	{
		for (int i = 0; i < GetBlockSize(); i++)
		{
			innerPad[i] = 54;
			outerPad[i] = 92;
		}
		for (int j = 0; j < key.Length; j++)
		{
			innerPad[j] = (byte)(innerPad[j] ^ key[j]);
			outerPad[j] = (byte)(outerPad[j] ^ key[j]);
		}
	}

	protected int GetBlockSize()
	{
		return blockSize;
	}

	protected void SetBlockSize(int size)
	{
		blockSize = size;
	}

	internal void ResetKey(byte[] value)
	{
		SetKey(value);
	}
}
