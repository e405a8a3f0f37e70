/*
 * Encrypts or decrypts single 8-byte blocks, held as two big-endian 32-bit words, with a 128-bit
 * key over 32 rounds. Initialize must run first. It records the direction and expands the key into
 * two per-round tables, sum0 and sum1, which EncryptBlock and DecryptBlock then read. Transform
 * refuses to run until then and dispatches on the stored direction.
 */
using System;

internal sealed class BlockCipher3 : IHashSource
{

	public BlockCipher3()
	{
		this.initialised = false;
	}

	public string GetAlgorithmName()
	{
		return "TEA";
	}

	public int GetHashSize()
	{
		return 8;
	}

	public void Initialize(bool forEncryption, ICipherParameters parameters)
	{
		// Only a KeyParameter is accepted. Anything else throws before any field changes, so a
		// failed call keeps an earlier key and direction.
		if (!(parameters is KeyParameter))
		{
			throw new ArgumentException("invalid parameter passed to TEA init - " + TypeNameFormatter2.akeo(parameters));
		}
		this.forEncryption = forEncryption;
		this.initialised = true;
		KeyParameter keyParameter = (KeyParameter)parameters;
		this.SetKey(keyParameter.crcf());
	}

	public int Transform(byte[] input, int inOff, byte[] output, int outOff)
	{
		if (!this.initialised)
		{
			throw new InvalidOperationException(this.GetAlgorithmName() + " not initialised");
		}
		ArgumentChecks.daag(input, inOff, 8, "input buffer too short");
		ArgumentChecks.daah(output, outOff, 8, "output buffer too short");
		if (!this.forEncryption)
		{
			return this.DecryptBlock(input, inOff, output, outOff);
		}
		return this.EncryptBlock(input, inOff, output, outOff);
	}

	private void SetKey(byte[] k)
	{
		int counter;
		int i = counter = 0;
		// Reads four big-endian words from k at offsets 0, 4, 8 and 12, so k needs at least 16
		// bytes.
		while (i < 4)
		{
			this.key[i] = EndianBitConverter.ReadUInt32BigEndianAt(k, counter);
			i++;
			counter += 4;
		}
		// Precomputes each round's running sum plus a key word. sum0 picks the word by the sum's
		// low two bits before the fixed increment, and sum1 picks it by bits 11 and 12 after it.
		// In round 0 the sum is 0, so sum0[0] equals key[0].
		i = (counter = 0);
		while (i < 32)
		{
			this.sum0[i] = (uint)counter + this.key[counter & 3];
			counter += -1640531527;
			this.sum1[i] = (uint)counter + this.key[counter >> 11 & 3];
			i++;
		}
	}

	private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
	{
		uint v0 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff);
		uint v1 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff + 4);
		for (int i = 0; i < 32; i++)
		{
			v0 += (v1 << 4 ^ v1 >> 5) + v1 ^ this.sum0[i];
			v1 += (v0 << 4 ^ v0 >> 5) + v0 ^ this.sum1[i];
		}
		EndianBitConverter.WriteUInt32BigEndianAt(v0, output, outOff);
		EndianBitConverter.WriteUInt32BigEndianAt(v1, output, outOff + 4);
		return 8;
	}

	private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
	{
		uint v0 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff);
		uint v1 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff + 4);
		// Runs the rounds in reverse and undoes v1 before v0, mirroring EncryptBlock's order, so
		// decrypting an encrypted block restores the original words.
		for (int i = 31; i >= 0; i--)
		{
			v1 -= (v0 << 4 ^ v0 >> 5) + v0 ^ this.sum1[i];
			v0 -= (v1 << 4 ^ v1 >> 5) + v1 ^ this.sum0[i];
		}
		EndianBitConverter.WriteUInt32BigEndianAt(v0, output, outOff);
		EndianBitConverter.WriteUInt32BigEndianAt(v1, output, outOff + 4);
		return 8;
	}

	private bool initialised;

	private bool forEncryption;

	private uint[] key = new uint[4];

	private uint[] sum0 = new uint[32];

	private uint[] sum1 = new uint[32];
}
