/*
 * Derives key bytes with the PBKDF2 construction over HmacState keyed with the password. Each
 * output block is the XOR of a chain of HMAC results that starts from the salt and a block
 * counter.
 */
using System;
using System.Security.Cryptography;

internal sealed class Pbkdf2Derivation : DeriveBytes
{
	private byte[] password;

	private byte[] salt;

	private int iterations;

	private readonly byte[] block;

	private readonly HmacState hmac = new HmacState();

	public Pbkdf2Derivation(byte[] password, byte[] salt, int iterations)
	{
		if (password == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405737922));
		}
		if (salt == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405737915));
		}
		if (iterations < 1)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405737912));
		}
		// Both arrays are cloned, so later changes to the caller's arrays do not affect
		// derivation.
		this.password = (byte[])password.Clone();
		this.salt = (byte[])salt.Clone();
		this.iterations = iterations;
		block = new byte[hmac.HashSize()];
	}

	private void ComputeBlock(byte[] password, int iterations, byte[] index, byte[] output, int startPos)
	{
		if (password != null)
		{
			hmac.Update(password, 0, password.Length);
		}
		hmac.Update(index, 0, index.Length);
		hmac.Finish(block, 0);
		Buffer.BlockCopy(block, 0, output, startPos, block.Length);
		for (int i = 1; i < iterations; i++)
		{
			hmac.Update(block, 0, block.Length);
			hmac.Finish(block, 0);
			for (int j = 0; j < block.Length; j++)
			{
				output[startPos + j] ^= block[j];
			}
		}
	}

	public override byte[] GetBytes(int numBytes)
	{
		int hashSize = hmac.HashSize();
		// Rounds up to whole hash blocks: 32 bytes with a 20-byte hash gives 2 blocks, or 40
		// bytes, which are trimmed to 32.
		int blockCount = (numBytes + hashSize - 1) / hashSize;
		byte[] counter = new byte[4];
		byte[] result = new byte[blockCount * hashSize];
		int offset = 0;
		hmac.Init(password);
		for (int i = 1; i <= blockCount; i++)
		{
			// Increments a 4-byte big-endian counter before each block, so blocks are numbered
			// from 1. The counter is local, so every call restarts at block 1 and returns the same
			// prefix.
			int pos = 3;
			while (++counter[pos] == 0)
			{
				pos--;
			}
			ComputeBlock(salt, iterations, counter, result, offset);
			offset += hashSize;
		}
		if (numBytes < result.Length)
		{
			byte[] trimmed = new byte[numBytes];
			Buffer.BlockCopy(result, 0, trimmed, 0, numBytes);
			result = trimmed;
		}
		return result;
	}

	public override void Reset()
	{
		throw new NotSupportedException();
	}
}
