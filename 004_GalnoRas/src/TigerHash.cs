/*
 * Computes a Tiger digest. Bytes written through WriteByte or WriteBytes are gathered eight at a
 * time into a little-endian 64-bit word. Every eight words form a block, and ProcessBlock mixes
 * each block into the three chaining values hashA, hashB and hashC. ReadBytes pads the input, adds
 * the bit length, processes one last block and writes the 24-byte result. It then calls Flush, so
 * the same instance can hash a new message. The copy constructor clones all running state, which
 * lets a caller fork a partly fed digest.
 */
using System;

/// <summary>
/// Tiger message digest.
/// </summary>
internal sealed class TigerHash
	: IByteStream
{
	private static readonly long[] table1;

	private static readonly long[] table2;

	private static readonly long[] table3;

	private static readonly long[] table4;

	private long hashA, hashB, hashC;

	/// <summary>
	/// Message words of the current block; wordOffset counts the filled ones, and ProcessBlock
	/// zeroes both.
	/// </summary>
	private long[] words = new long[8];
	private int wordOffset;

	/// <summary>
	/// Holds pending input bytes that do not yet make a full word; bufferOffset is their count.
	/// </summary>
	private byte[] buffer = new byte[8];
	private int bufferOffset;
	/// <summary>
	/// Bytes fed since the last Flush; Finish turns this into a bit length, so 3 bytes give 24.
	/// </summary>
	private long byteCount;

	/// <summary>
	/// Flush sets the starting chaining values, so a new instance can take input at once.
	/// </summary>
	public TigerHash()
	{
		Flush();
	}

	public TigerHash(
		TigerHash other)
	{
		hashA = other.hashA;
		hashB = other.hashB;
		hashC = other.hashC;

		// The field initialisers create words and buffer before this body runs, so copying the
		// elements into them keeps the two instances independent.
		Array.Copy(other.words, 0, words, 0, other.words.Length);
		wordOffset = other.wordOffset;

		Array.Copy(other.buffer, 0, buffer, 0, other.buffer.Length);
		bufferOffset = other.bufferOffset;

		byteCount = other.byteCount;
	}

	public string ReadString()
	{
		return "Tiger";
	}

	public int GetPosition()
	{
		// Equals the number of bytes ReadBytes writes.
		return 24;
	}

	public int GetLength()
	{
		// A block is eight 64-bit words, which is 64 bytes.
		return 64;
	}

	private void ProcessWord(
		byte[]	bytes,
		int		off)
	{
		int index = wordOffset++;
		// Byte off + 0 becomes the lowest byte, so the bytes 01 02 03 04 05 06 07 08 form
		// 0x0807060504030201.
		words[index] = ((((long)(bytes[off + 7] & 0xff)) << 56) |
			(((long)(bytes[off + 6] & 0xff)) << 48) |
			(((long)(bytes[off + 5] & 0xff)) << 40) |
			(((long)(bytes[off + 4] & 0xff)) << 32) |
			(((long)(bytes[off + 3] & 0xff)) << 24) |
			(((long)(bytes[off + 2] & 0xff)) << 16) |
			(((long)(bytes[off + 1] & 0xff)) << 8) |
			(((long)(bytes[off + 0] & 0xff)) << 0));

		// The eighth word completes a block, which is mixed in at once and resets wordOffset to
		// zero.
		if (wordOffset == 8)
		{
			ProcessBlock();
		}

		bufferOffset = 0;
	}

	/// <summary>
	/// update the message digest with a single byte.
	/// </summary>
	/// <param name="input">the input byte to be entered.</param>
	public void WriteByte(
		byte input)
	{
		int index = bufferOffset++;
		buffer[index] = input;

		if (bufferOffset == 8)
		{
			ProcessWord(buffer, 0);
		}

		// WriteBytes counts whole words itself, because those words skip this method.
		byteCount++;
	}

	/// <summary>
	/// update the message digest with a block of bytes.
	/// </summary>
	/// <param name="inBytes">the byte array containing the data.</param>
	/// <param name="inOff">the offset into the byte array where the data starts.</param>
	/// <param name="length">the length of the data.</param>
	public void WriteBytes(
		byte[]  inBytes,
		int     inOff,
		int     length)
	{
		// fill the current word
		while ((bufferOffset != 0) && (length > 0))
		{
			// First top up a partly filled buffer one byte at a time, so that later whole words
			// are taken in at a word boundary.
			WriteByte(inBytes[inOff]);
			inOff++;
			--length;
		}

		// process whole words.
		while (length > 8)
		{
			// Whole words skip the buffer and are read straight from the caller's array.
			ProcessWord(inBytes, inOff);
			inOff += 8;
			length -= 8;
			byteCount += 8;
		}

		// load in the remainder.
		while (length > 0)
		{
			WriteByte(inBytes[inOff]);
			inOff++;
			--length;
		}
	}

	private void RoundABC(
		long	aHash,
		long	bHash)
	{
		// Folds a message word into one chaining value, then uses that value's bytes as table
		// indexes. The even-numbered bytes are subtracted from the next value, and the
		// odd-numbered bytes are added to the one after it, which is then multiplied by the pass
		// multiplier.
		hashC ^= aHash;

		hashA -= table1[(int)(hashC & 0xff)]
				^ table2[(int)((hashC >> (2 * 8)) & 0xff)]
				^ table3[(int)((hashC >> (4 * 8)) & 0xff)]
				^ table4[(int)((hashC >> (6 * 8)) & 0xff)];

		hashB += table4[(int)((hashC >> (1 * 8)) & 0xff)]
				^ table3[(int)((hashC >> (3 * 8)) & 0xff)]
				^ table2[(int)((hashC >> (5 * 8)) & 0xff)]
				^ table1[(int)((hashC >> (7 * 8)) & 0xff)];

		hashB *= bHash;
	}

	private void RoundBCA(
		long	aHash,
		long	bHash)
	{
		// Same steps as RoundABC, with the roles of the chaining values rotated.
		hashA ^= aHash;

		hashB -= table1[(int)(hashA & 0xff)]
				^ table2[(int)((hashA >> (2 * 8)) & 0xff)]
				^ table3[(int)((hashA >> (4 * 8)) & 0xff)]
				^ table4[(int)((hashA >> (6 * 8)) & 0xff)];

		hashC += table4[(int)((hashA >> (1 * 8)) & 0xff)]
				^ table3[(int)((hashA >> (3 * 8)) & 0xff)]
				^ table2[(int)((hashA >> (5 * 8)) & 0xff)]
				^ table1[(int)((hashA >> (7 * 8)) & 0xff)];

		hashC *= bHash;
	}

	private void RoundCAB(
		long	aHash,
		long	bHash)
	{
		hashB ^= aHash;

		hashC -= table1[(int)(hashB & 0xff)]
				^ table2[(int)((hashB >> (2 * 8)) & 0xff)]
				^ table3[(int)((hashB >> (4 * 8)) & 0xff)]
				^ table4[(int)((hashB >> (6 * 8)) & 0xff)];

		hashA += table4[(int)((hashB >> (1 * 8)) & 0xff)]
				^ table3[(int)((hashB >> (3 * 8)) & 0xff)]
				^ table2[(int)((hashB >> (5 * 8)) & 0xff)]
				^ table1[(int)((hashB >> (7 * 8)) & 0xff)];

		hashA *= bHash;
	}

	private void KeySchedule()
	{
		words[0] -= words[7] ^ unchecked((long)0xA5A5A5A5A5A5A5A5L);
		words[1] ^= words[0];
		words[2] += words[1];
		words[3] -= words[2] ^ ((~words[1]) << 19);
		words[4] ^= words[3];
		words[5] += words[4];
		// The unsigned cast makes the right shift bring in zeros instead of copies of the sign
		// bit.
		words[6] -= words[5] ^ (long)((ulong)(~words[4]) >> 23);
		words[7] ^= words[6];
		words[0] += words[7];
		words[1] -= words[0] ^ ((~words[7]) << 19);
		words[2] ^= words[1];
		words[3] += words[2];
		words[4] -= words[3] ^ (long)((ulong)(~words[2]) >> 23);
		words[5] ^= words[4];
		words[6] += words[5];
		words[7] -= words[6] ^ unchecked((long)0x0123456789ABCDEFL);
	}

	private void ProcessBlock()
	{
		// Keeps the incoming chaining values for the feed-forward after the three passes.
		long a = hashA, b = hashB, c = hashC;
		// There are three passes of eight rounds, with multipliers 5, 7 and 9, and KeySchedule
		// remixes the words between passes.
		RoundABC(words[0], 5L);
		RoundBCA(words[1], 5L);
		RoundCAB(words[2], 5L);
		RoundABC(words[3], 5L);
		RoundBCA(words[4], 5L);
		RoundCAB(words[5], 5L);
		RoundABC(words[6], 5L);
		RoundBCA(words[7], 5L);
		KeySchedule();
		RoundCAB(words[0], 7L);
		RoundABC(words[1], 7L);
		RoundBCA(words[2], 7L);
		RoundCAB(words[3], 7L);
		RoundABC(words[4], 7L);
		RoundBCA(words[5], 7L);
		RoundCAB(words[6], 7L);
		RoundABC(words[7], 7L);
		KeySchedule();
		RoundBCA(words[0], 9L);
		RoundCAB(words[1], 9L);
		RoundABC(words[2], 9L);
		RoundBCA(words[3], 9L);
		RoundCAB(words[4], 9L);
		RoundABC(words[5], 9L);
		RoundBCA(words[6], 9L);
		RoundCAB(words[7], 9L);
		// The feed-forward combines the saved values using XOR, subtraction and addition
		// respectively.
		hashA ^= a;
		hashB -= b;
		hashC += c;

		// Clears the block so that the next one starts from zero words.
		wordOffset = 0;
		for (int i = 0; i != words.Length; i++)
		{
			words[i] = 0;
		}
	}

	private void UnpackWord(
		long	n,
		byte[]	bs,
		int		off)
	{
		// Writes the lowest byte first, which is the same order ProcessWord reads in.
		bs[off + 7] = (byte)(n >> 56);
		bs[off + 6] = (byte)(n >> 48);
		bs[off + 5] = (byte)(n >> 40);
		bs[off + 4] = (byte)(n >> 32);
		bs[off + 3] = (byte)(n >> 24);
		bs[off + 2] = (byte)(n >> 16);
		bs[off + 1] = (byte)(n >> 8);
		bs[off + 0] = (byte)n;
	}

	/// <summary>
	/// stores the passed in bit length in the last word
	/// </summary>
	/// <param name="n">passed in length value</param>
	private void ProcessLength(long n)
	{
		words[7] = n;
	}

	private void Finish()
	{
		// The length is taken before padding, because the pad bytes also raise byteCount.
		long bitLength = (byteCount << 3);

		// add the pad bytes.
		WriteByte((byte)1);
		// After the single 0x01 byte, zeros fill out the current word: 5 pending bytes get 0x01
		// and then two zeros.
		while (bufferOffset != 0)
		{
			WriteByte((byte)0);
		}

		// The bit length goes into the last word of the block before that block is processed.
		ProcessLength(bitLength);

		ProcessBlock();
	}

	/// <summary>
	/// finish the hash.
	/// </summary>
	/// <param name="outBytes">the byte array the hash value is to be copied into.</param>
	/// <param name="outOff">the offset into out the hash is to start being copied.</param>
	/// <returns>the number of bytes written</returns>
	public int ReadBytes(
		byte[]	outBytes,
		int		outOff)
	{
		// Finish changes the state, so each message yields its digest once; outBytes needs 24
		// bytes from outOff onward.
		Finish();

		UnpackWord(hashA, outBytes, outOff);
		UnpackWord(hashB, outBytes, outOff + 8);
		UnpackWord(hashC, outBytes, outOff + 16);

		// Resets the state so the instance can start a new message.
		Flush();

		return 24;
	}

	/// <summary>
	/// reset the chaining variables
	/// </summary>
	public void Flush()
	{
		// These are the chaining values every message starts from.
		hashA = unchecked((long)0x0123456789ABCDEFL);
		hashB = unchecked((long)0xfedcba9876543210L);
		hashC = unchecked((long)0xF096A5B4C3B2E187L);

		wordOffset = 0;
		for (int i = 0; i != words.Length; i++)
		{
			words[i] = 0;
		}

		bufferOffset = 0;
		for (int i = 0; i != buffer.Length; i++)
		{
			buffer[i] = 0;
		}

		byteCount = 0;
	}
}
