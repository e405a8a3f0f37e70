/*
 * Computes a 16-byte message digest over byte arrays. HashCore streams data in, running Transform
 * on each full 64-byte block and keeping the remainder in a buffer, along with a 64-bit bit count
 * split over two uints. HashFinal pads the data to 56 bytes mod 64, appends the bit count, writes
 * the four state words little-endian into the digest and resets the instance. Transform runs three
 * rounds of sixteen steps with the F, G and H functions, following the MD4 layout.
 */
using System;

internal sealed class Md5Hasher2
{
	public Md5Hasher2()
	{
		this.state = new uint[4];
		this.count = new uint[2];
		this.buffer = new byte[64];
		this.digest = new byte[16];
		this.block = new uint[16];
		this.Initialize();
	}

	public byte[] ComputeHash(byte[] data)
	{
		// The data must be non-null, since its Length is read directly.
		return this.ComputeHash(data, 0, data.Length);
	}

	public byte[] ComputeHash(byte[] data, int offset, int length)
	{
		this.HashCore(data, offset, length);
		// The returned array is the instance's own digest field, so the next hash overwrites its
		// contents.
		return this.HashFinal();
	}

	private void Initialize()
	{
		this.count[0] = 0U;
		this.count[1] = 0U;
		this.state[0] = 1732584193U;
		this.state[1] = 4023233417U;
		this.state[2] = 2562383102U;
		this.state[3] = 271733878U;
		// Clearing the buffer and block removes leftover bytes of the previous message.
		Array.Clear(this.buffer, 0, 64);
		Array.Clear(this.block, 0, 16);
	}

	internal void HashCore(byte[] data, int offset, int length)
	{
		// The number of bytes already buffered is the bit count divided by 8, modulo 64.
		int index = (int)(this.count[0] >> 3 & 63U);
		this.count[0] += (uint)((ulong)length << 3);
		// Carries into the high word when the low bit count wraps around.
		if ((long)this.count[0] < length << 3)
		{
			this.count[1] += 1U;
		}
		// Shifting length right by 29 adds the bits of length × 8 that lie above 32 bits.
		this.count[1] += (uint)(length >> 29);
		int partLength = 64 - index;
		int i = 0;
		// For example, with 10 bytes buffered and 70 new bytes, partLength is 54. Those 54 bytes
		// complete one block, no further whole block fits, and the last 16 bytes start a new
		// buffer at index 0.
		if (length >= partLength)
		{
			Array.Copy(data, offset, this.buffer, index, partLength);
			this.Transform(this.state, this.buffer, 0);
			i = partLength;
			while (i + 64 - 1 < length)
			{
				this.Transform(this.state, data, offset + i);
				i += 64;
			}
			index = 0;
		}
		// A leftover shorter than a block stays buffered for the next call or for HashFinal.
		Array.Copy(data, offset + i, this.buffer, index, length - i);
	}

	internal byte[] HashFinal()
	{
		byte[] bits = new byte[8];
		// The count is encoded before padding because the padding itself advances the count.
		Md5Hasher2.Encode(bits, this.count);
		uint index = this.count[0] >> 3 & 63U;
		// Pads so the byte count ends at 56 mod 64, leaving 8 bytes for the length. For example,
		// index 60 needs 60 bytes of padding, reaching 120, which is 56 mod 64.
		int paddingLength = (int)((index < 56U) ? (56U - index) : (120U - index));
		// paddingLength is between 1 and 64 here, so CreatePadding never returns null for this
		// call.
		this.HashCore(Md5Hasher2.CreatePadding(paddingLength), 0, paddingLength);
		this.HashCore(bits, 0, 8);
		Md5Hasher2.Encode(this.digest, this.state);
		// The reset makes the instance ready for a new message.
		this.Initialize();
		return this.digest;
	}

	private static byte[] CreatePadding(int length)
	{
		if (length > 0)
		{
			byte[] padding = new byte[length];
			// The padding is a single byte of 128 followed by zeros.
			padding[0] = 128;
			return padding;
		}
		return null;
	}

	private static uint F(uint x, uint y, uint z)
	{
		// Takes bits of y where x is set and bits of z elsewhere.
		return (x & y) | (~x & z);
	}

	private static uint G(uint x, uint y, uint z)
	{
		// Bitwise majority of the three inputs.
		return (x & y) | (x & z) | (y & z);
	}

	private static uint H(uint x, uint y, uint z)
	{
		return x ^ y ^ z;
	}

	private static uint RotateLeft(uint value, byte shift)
	{
		// The shifts used here range from 3 to 19, so neither shift amount reaches 32.
		return (value << (int)shift) | (value >> 32 - (int)shift);
	}

	private static void Round1(ref uint value, uint x, uint y, uint z, uint word, byte shift)
	{
		// Each step adds the function result, the message word and the round constant, then
		// rotates; round one has no constant.
		value += Md5Hasher2.F(x, y, z) + word;
		value = Md5Hasher2.RotateLeft(value, shift);
	}

	private static void Round2(ref uint value, uint x, uint y, uint z, uint word, byte shift)
	{
		value += Md5Hasher2.G(x, y, z) + word + 1518500249U;
		value = Md5Hasher2.RotateLeft(value, shift);
	}

	private static void Round3(ref uint value, uint x, uint y, uint z, uint word, byte shift)
	{
		value += Md5Hasher2.H(x, y, z) + word + 1859775393U;
		value = Md5Hasher2.RotateLeft(value, shift);
	}

	private static void Encode(byte[] output, uint[] input)
	{
		int index = 0;
		// Writes little-endian, lowest byte first. The output length sets how many words are
		// written: two for the count and four for the digest.
		for (int i = 0; i < output.Length; i += 4)
		{
			output[i] = (byte)input[index];
			output[i + 1] = (byte)(input[index] >> 8);
			output[i + 2] = (byte)(input[index] >> 16);
			output[i + 3] = (byte)(input[index] >> 24);
			index++;
		}
	}

	private static void Decode(uint[] output, byte[] input, int offset)
	{
		int i = 0;
		int position = offset;
		// Reads output.Length words from offset, which is 64 bytes for the 16-word block, so that
		// many bytes must exist past offset.
		while (i < output.Length)
		{
			output[i] = (uint)((int)input[position] | (int)input[position + 1] << 8 | (int)input[position + 2] << 16 | (int)input[position + 3] << 24);
			i++;
			position += 4;
		}
	}

	private void Transform(uint[] digestState, byte[] input, int offset)
	{
		uint h0 = digestState[0];
		uint h1 = digestState[1];
		uint h2 = digestState[2];
		uint h3 = digestState[3];
		Md5Hasher2.Decode(this.block, input, offset);
		// Round one takes the words in order 0 to 15 with shifts 3, 7, 11 and 19.
		Md5Hasher2.Round1(ref h0, h1, h2, h3, this.block[0], 3);
		Md5Hasher2.Round1(ref h3, h0, h1, h2, this.block[1], 7);
		Md5Hasher2.Round1(ref h2, h3, h0, h1, this.block[2], 11);
		Md5Hasher2.Round1(ref h1, h2, h3, h0, this.block[3], 19);
		Md5Hasher2.Round1(ref h0, h1, h2, h3, this.block[4], 3);
		Md5Hasher2.Round1(ref h3, h0, h1, h2, this.block[5], 7);
		Md5Hasher2.Round1(ref h2, h3, h0, h1, this.block[6], 11);
		Md5Hasher2.Round1(ref h1, h2, h3, h0, this.block[7], 19);
		Md5Hasher2.Round1(ref h0, h1, h2, h3, this.block[8], 3);
		Md5Hasher2.Round1(ref h3, h0, h1, h2, this.block[9], 7);
		Md5Hasher2.Round1(ref h2, h3, h0, h1, this.block[10], 11);
		Md5Hasher2.Round1(ref h1, h2, h3, h0, this.block[11], 19);
		Md5Hasher2.Round1(ref h0, h1, h2, h3, this.block[12], 3);
		Md5Hasher2.Round1(ref h3, h0, h1, h2, this.block[13], 7);
		Md5Hasher2.Round1(ref h2, h3, h0, h1, this.block[14], 11);
		Md5Hasher2.Round1(ref h1, h2, h3, h0, this.block[15], 19);
		// Round two takes the words by column (0, 4, 8, 12, then 1, 5, ...) with shifts 3, 5, 9
		// and 13.
		Md5Hasher2.Round2(ref h0, h1, h2, h3, this.block[0], 3);
		Md5Hasher2.Round2(ref h3, h0, h1, h2, this.block[4], 5);
		Md5Hasher2.Round2(ref h2, h3, h0, h1, this.block[8], 9);
		Md5Hasher2.Round2(ref h1, h2, h3, h0, this.block[12], 13);
		Md5Hasher2.Round2(ref h0, h1, h2, h3, this.block[1], 3);
		Md5Hasher2.Round2(ref h3, h0, h1, h2, this.block[5], 5);
		Md5Hasher2.Round2(ref h2, h3, h0, h1, this.block[9], 9);
		Md5Hasher2.Round2(ref h1, h2, h3, h0, this.block[13], 13);
		Md5Hasher2.Round2(ref h0, h1, h2, h3, this.block[2], 3);
		Md5Hasher2.Round2(ref h3, h0, h1, h2, this.block[6], 5);
		Md5Hasher2.Round2(ref h2, h3, h0, h1, this.block[10], 9);
		Md5Hasher2.Round2(ref h1, h2, h3, h0, this.block[14], 13);
		Md5Hasher2.Round2(ref h0, h1, h2, h3, this.block[3], 3);
		Md5Hasher2.Round2(ref h3, h0, h1, h2, this.block[7], 5);
		Md5Hasher2.Round2(ref h2, h3, h0, h1, this.block[11], 9);
		Md5Hasher2.Round2(ref h1, h2, h3, h0, this.block[15], 13);
		// Round three takes the words in the order 0, 8, 4, 12, 2, 10, ... with shifts 3, 9, 11
		// and 15.
		Md5Hasher2.Round3(ref h0, h1, h2, h3, this.block[0], 3);
		Md5Hasher2.Round3(ref h3, h0, h1, h2, this.block[8], 9);
		Md5Hasher2.Round3(ref h2, h3, h0, h1, this.block[4], 11);
		Md5Hasher2.Round3(ref h1, h2, h3, h0, this.block[12], 15);
		Md5Hasher2.Round3(ref h0, h1, h2, h3, this.block[2], 3);
		Md5Hasher2.Round3(ref h3, h0, h1, h2, this.block[10], 9);
		Md5Hasher2.Round3(ref h2, h3, h0, h1, this.block[6], 11);
		Md5Hasher2.Round3(ref h1, h2, h3, h0, this.block[14], 15);
		Md5Hasher2.Round3(ref h0, h1, h2, h3, this.block[1], 3);
		Md5Hasher2.Round3(ref h3, h0, h1, h2, this.block[9], 9);
		Md5Hasher2.Round3(ref h2, h3, h0, h1, this.block[5], 11);
		Md5Hasher2.Round3(ref h1, h2, h3, h0, this.block[13], 15);
		Md5Hasher2.Round3(ref h0, h1, h2, h3, this.block[3], 3);
		Md5Hasher2.Round3(ref h3, h0, h1, h2, this.block[11], 9);
		Md5Hasher2.Round3(ref h2, h3, h0, h1, this.block[7], 11);
		Md5Hasher2.Round3(ref h1, h2, h3, h0, this.block[15], 15);
		// The working values are added back into the state, so each block builds on the ones
		// before it.
		digestState[0] += h0;
		digestState[1] += h1;
		digestState[2] += h2;
		digestState[3] += h3;
	}

	/// <summary>
	/// Four chaining words, set by Initialize and updated by each Transform.
	/// </summary>
	private uint[] state;

	private byte[] buffer;

	/// <summary>
	/// Message length in bits, with the low word at index 0 and the high word at index 1.
	/// </summary>
	private uint[] count;

	private uint[] block;

	private byte[] digest;
}
