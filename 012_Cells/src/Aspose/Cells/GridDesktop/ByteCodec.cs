/*
 * Computes a 16-byte digest over bytes or UTF-8 text by feeding the input in 64-byte blocks
 * through a four-word state. Update buffers partial blocks and runs ProcessBlock on each full one.
 * Finish appends padding and the bit length, serializes the state and resets. The static
 * ComputeHash overloads run that sequence on a fresh instance, and the ComputeHashHex methods call
 * those overloads, so they ignore the instance's own state.
 */
using System;
using System.Text;

namespace Aspose.Cells.GridDesktop;

internal sealed class ByteCodec
{
	/// <summary>
	/// Chaining state, updated by ProcessBlock and set to fixed starting words by Reset.
	/// </summary>
	private uint[] state = new uint[4];

	/// <summary>
	/// Holds the bytes of the current unfinished block; the fill position is byteCount modulo 64.
	/// </summary>
	private byte[] buffer = new byte[64];

	private long byteCount;

	/// <summary>
	/// Scratch space for the 16 words of the block being processed; Clone does not copy it because
	/// ProcessBlock rewrites all of it each time.
	/// </summary>
	private uint[] block = new uint[16];

	public ByteCodec()
	{
		Reset();
	}

	private ByteCodec(ByteCodec other)
		: this()
	{
		state = (uint[])other.state.Clone();
		buffer = (byte[])other.buffer.Clone();
		byteCount = other.byteCount;
	}

	public object Clone()
	{
		return new ByteCodec(this);
	}

	private void Reset()
	{
		state[0] = 1732584193u;
		state[1] = 4023233417u;
		state[2] = 2562383102u;
		state[3] = 271733878u;
		byteCount = 0L;
		for (int i = 0; i < 64; i++)
		{
			buffer[i] = 0;
		}
	}

	private void Update(byte value)
	{
		// A byte that lands at position 63 completes the block, so the block is processed at once.
		int index = (int)(byteCount % 64);
		byteCount++;
		buffer[index] = value;
		if (index == 63)
		{
			ProcessBlock(ref buffer, 0);
		}
	}

	private void Update(byte[] data, int offset, int length)
	{
		if (offset < 0 || length < 0 || (long)offset + (long)length > data.Length)
		{
			throw new ArgumentOutOfRangeException();
		}
		// Example: with byteCount at 60 and length 100, 4 bytes finish the buffered block, one
		// 64-byte block is processed straight from data (bytes 4 to 67), and the remaining 32
		// bytes are copied to the buffer at position 0.
		int index = (int)(byteCount % 64);
		byteCount += length;
		int partLength = 64 - index;
		int processed = 0;
		if (length >= partLength)
		{
			Array.Copy(data, offset + processed, buffer, index, partLength);
			ProcessBlock(ref buffer, 0);
			processed = partLength;
			while (processed + 64 - 1 < length)
			{
				ProcessBlock(ref data, offset + processed);
				processed += 64;
			}
			index = 0;
		}
		if (processed < length)
		{
			Array.Copy(data, offset + processed, buffer, index, length - processed);
		}
	}

	private byte[] Finish()
	{
		int index = (int)(byteCount % 64);
		// Pads so the length field ends exactly on a block boundary: 10 buffered bytes take 46
		// padding bytes plus 8 length bytes to reach 64, while 60 buffered bytes take 60 plus 8 to
		// reach 128.
		int padLength = ((index < 56) ? (56 - index) : (120 - index));
		byte[] padding = new byte[padLength + 8];
		padding[0] = 128;
		for (int i = 0; i < 8; i++)
		{
			// The total is written as a bit count, least significant byte first.
			padding[padLength + i] = (byte)(byteCount * 8 >> 8 * i);
		}
		Update(padding, 0, padding.Length);
		byte[] digest = new byte[16];
		for (int j = 0; j < 4; j++)
		{
			for (int k = 0; k < 4; k++)
			{
				digest[j * 4 + k] = (byte)(state[j] >> 8 * k);
			}
		}
		// After Finish, the instance starts over from the initial state.
		Reset();
		return digest;
	}

	public static byte[] ComputeHash(string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		ByteCodec codec = new ByteCodec();
		codec.Update(bytes, 0, bytes.Length);
		return codec.Finish();
	}

	public static byte[] ComputeHash(byte[] data)
	{
		ByteCodec codec = new ByteCodec();
		codec.Update(data, 0, data.Length);
		return codec.Finish();
	}

	public string ComputeHashHex(byte[] data)
	{
		byte[] digest = ComputeHash(data);
		return ToHex(digest, digest.Length);
	}

	public static byte[] ComputeHash(byte value)
	{
		ByteCodec codec = new ByteCodec();
		codec.Update(value);
		return codec.Finish();
	}

	public string ComputeHashHex(byte value)
	{
		byte[] digest = ComputeHash(value);
		return ToHex(digest, digest.Length);
	}

	public string ComputeHashHex(string text)
	{
		byte[] digest = ComputeHash(text);
		return ToHex(digest, digest.Length);
	}

	/// <summary>
	/// Joins BitConverter's hyphen-separated hex pairs with the hyphens removed.
	/// </summary>
	private static string ToHex(byte[] data, int length)
	{
		string text = BitConverter.ToString(data);
		StringBuilder stringBuilder = new StringBuilder((length - 2) / 2);
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] != '-')
			{
				stringBuilder.Append(text[i]);
			}
		}
		return stringBuilder.ToString();
	}

	private void ProcessBlock(ref byte[] data, int offset)
	{
		// Reads 16 little-endian words from data at offset, so 64 bytes must be available from
		// that point.
		for (int i = 0; i < 16; i++)
		{
			block[i] = (data[offset] & 0xFFu) | ((data[offset + 1] & 0xFFu) << 8) | ((data[offset + 2] & 0xFFu) << 16) | ((data[offset + 3] & 0xFFu) << 24);
			offset += 4;
		}
		uint a = state[0];
		uint b = state[1];
		uint c = state[2];
		uint d = state[3];
		// Three passes of 16 steps each. The first takes the words in order, the second by column
		// (0,4,8,12,1,...), and the third in the order 0,8,4,12,2,10,...; each pass cycles through
		// its own four rotation amounts.
		a = Round1(a, b, c, d, block[0], 3);
		d = Round1(d, a, b, c, block[1], 7);
		c = Round1(c, d, a, b, block[2], 11);
		b = Round1(b, c, d, a, block[3], 19);
		a = Round1(a, b, c, d, block[4], 3);
		d = Round1(d, a, b, c, block[5], 7);
		c = Round1(c, d, a, b, block[6], 11);
		b = Round1(b, c, d, a, block[7], 19);
		a = Round1(a, b, c, d, block[8], 3);
		d = Round1(d, a, b, c, block[9], 7);
		c = Round1(c, d, a, b, block[10], 11);
		b = Round1(b, c, d, a, block[11], 19);
		a = Round1(a, b, c, d, block[12], 3);
		d = Round1(d, a, b, c, block[13], 7);
		c = Round1(c, d, a, b, block[14], 11);
		b = Round1(b, c, d, a, block[15], 19);
		a = Round2(a, b, c, d, block[0], 3);
		d = Round2(d, a, b, c, block[4], 5);
		c = Round2(c, d, a, b, block[8], 9);
		b = Round2(b, c, d, a, block[12], 13);
		a = Round2(a, b, c, d, block[1], 3);
		d = Round2(d, a, b, c, block[5], 5);
		c = Round2(c, d, a, b, block[9], 9);
		b = Round2(b, c, d, a, block[13], 13);
		a = Round2(a, b, c, d, block[2], 3);
		d = Round2(d, a, b, c, block[6], 5);
		c = Round2(c, d, a, b, block[10], 9);
		b = Round2(b, c, d, a, block[14], 13);
		a = Round2(a, b, c, d, block[3], 3);
		d = Round2(d, a, b, c, block[7], 5);
		c = Round2(c, d, a, b, block[11], 9);
		b = Round2(b, c, d, a, block[15], 13);
		a = Round3(a, b, c, d, block[0], 3);
		d = Round3(d, a, b, c, block[8], 9);
		c = Round3(c, d, a, b, block[4], 11);
		b = Round3(b, c, d, a, block[12], 15);
		a = Round3(a, b, c, d, block[2], 3);
		d = Round3(d, a, b, c, block[10], 9);
		c = Round3(c, d, a, b, block[6], 11);
		b = Round3(b, c, d, a, block[14], 15);
		a = Round3(a, b, c, d, block[1], 3);
		d = Round3(d, a, b, c, block[9], 9);
		c = Round3(c, d, a, b, block[5], 11);
		b = Round3(b, c, d, a, block[13], 15);
		a = Round3(a, b, c, d, block[3], 3);
		d = Round3(d, a, b, c, block[11], 9);
		c = Round3(c, d, a, b, block[7], 11);
		b = Round3(b, c, d, a, block[15], 15);
		// The block's result is added to the prior state with wraparound rather than replacing it.
		state[0] += a;
		state[1] += b;
		state[2] += c;
		state[3] += d;
	}

	private uint Round1(uint a, uint b, uint c, uint d, uint word, int shift)
	{
		// Takes bits of c where b is set and bits of d elsewhere, adds a and the word, then
		// rotates left by shift.
		uint num = a + ((b & c) | (~b & d)) + word;
		return (num << shift) | (num >> 32 - shift);
	}

	private uint Round2(uint a, uint b, uint c, uint d, uint word, int shift)
	{
		// Uses the bitwise majority of b, c and d, plus a fixed constant, before the rotation.
		uint num = a + ((b & (c | d)) | (c & d)) + word + 1518500249u;
		return (num << shift) | (num >> 32 - shift);
	}

	private uint Round3(uint a, uint b, uint c, uint d, uint word, int shift)
	{
		// Uses the parity b ^ c ^ d, plus a different fixed constant, before the rotation.
		uint num = a + (b ^ c ^ d) + word + 1859775393u;
		return (num << shift) | (num >> 32 - shift);
	}
}
