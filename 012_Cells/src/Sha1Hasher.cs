/*
 * Computes SHA-1 digests incrementally. Bytes from WriteByte and Write collect in a four-byte
 * buffer, and each full group becomes a big-endian entry in words. Every sixteenth word triggers
 * ProcessBlock, which expands the schedule to 80 words and folds it into h0–h4. FinalizeHash pads,
 * appends the bit length, writes the 20-byte digest and resets, so one instance can hash many
 * messages in turn. Clone and LoadState copy the whole running state, so a caller can save the
 * hash of a prefix and continue from it.
 */
using System;

internal sealed class Sha1Hasher {
	/// <summary>
	/// Holds up to three bytes that do not yet form a whole word; bufferOffset counts them.
	/// </summary>
	private byte[] buffer;
	private int bufferOffset;
	/// <summary>
	/// Total bytes fed since the last reset; Pad turns it into the bit length.
	/// </summary>
	private long byteCount;
	private uint h0;
	private uint h1;
	private uint h2;
	private uint h3;
	private uint h4;
	/// <summary>
	/// Index in words where the next message word goes, from 0 to 15.
	/// </summary>
	private int wordOffset;
	/// <summary>
	/// Slots 0–15 hold the current block's words; slots 16–79 are rebuilt by each ProcessBlock.
	/// </summary>
	private uint[] words = new uint[80];

	public Sha1Hasher() {
		this.buffer = new byte[4];
		this.Reset();
	}

	/// <summary>
	/// CopyState allocates the buffer, so this constructor needs no other set-up.
	/// </summary>
	public Sha1Hasher(Sha1Hasher other) {
		this.CopyState(other);
	}

	public void WriteByte(byte value) {
		{
			this.buffer[this.bufferOffset++] = value;
		}
		if (this.bufferOffset == this.buffer.Length) {
			{
				this.AddWord(this.buffer, 0);
				this.bufferOffset = 0;
			}
		}
		this.byteCount++;
	}

	/// <summary>
	/// Works in three phases: top up a partly filled buffer, copy whole words straight from data,
	/// then buffer the leftover tail.
	/// </summary>
	public void Write(byte[] data, int offset, int count) {
		{
			// A negative count is treated as zero, so nothing is read.
			count = Math.Max(0, count);
		}
		int index = 0;
		if (this.bufferOffset != 0) {
			{
				while (index < count) {
					{
						this.buffer[this.bufferOffset++] = data[offset + index++];
						if (this.bufferOffset == 4) {
							{
								this.AddWord(this.buffer, 0);
								this.bufferOffset = 0;
								break;
							}
						}
					}
				}
			}
		}
		// Subtraction binds tighter than &, so this rounds the bytes left down to a multiple of 4.
		// For example, with 2 bytes buffered and count 10, the first loop takes 2 bytes and
		// flushes a word. Then end = (8 & -4) + 2 = 10, two words go direct, and no tail remains.
		int end = (count - index & -4) + index;
		for (; index < end; index += 4) {
			{
				this.AddWord(data, offset + index);
			}
		}
		// At most three bytes reach here, and the buffer is empty whenever this loop has anything
		// to copy.
		while (index < count) {
			{
				this.buffer[this.bufferOffset++] = data[offset + index++];
			}
		}
		this.byteCount += count;
	}

	public void Pad() {
		{
			// The length is taken before padding because WriteByte also increments byteCount.
			long bitLength = this.byteCount << 3;
			this.WriteByte((byte)(0x80));
			// Zeros fill only to the next word boundary. The rest of the block is already zero
			// because ProcessBlock and Reset clear words.
			while (this.bufferOffset != 0) {
				{
					this.WriteByte(0);
				}
			}
			this.AppendLength(bitLength);
			this.ProcessBlock();
		}
	}

	public int BlockSize() {
		return 64;
	}

	private void CopyState(Sha1Hasher other) {
		{
			this.buffer = new byte[other.buffer.Length];
			Buffer.BlockCopy(other.buffer, 0, this.buffer, 0, other.buffer.Length);
			this.bufferOffset = other.bufferOffset;
			this.byteCount = other.byteCount;
			this.h0 = other.h0;
			this.h1 = other.h1;
			this.h2 = other.h2;
			this.h3 = other.h3;
			this.h4 = other.h4;
			Array.Copy(other.words, 0, this.words, 0, other.words.Length);
			this.wordOffset = other.wordOffset;
		}
	}

	public int HashSize() {
		return 20;
	}

	/// <summary>
	/// Does not touch byteCount; callers that pass raw words must count those bytes themselves.
	/// </summary>
	public void AddWord(byte[] data, int offset) {
		{
			this.words[wordOffset] = LoadBigEndian(data, offset);
			int next = ++this.wordOffset;
			if (next == 16) {
				this.ProcessBlock();
			}
		}
	}

	public void AppendLength(long length) {
		{
			// A wordOffset of 15 leaves no room for the two length words, so that block is
			// processed first and the length goes in a fresh, zeroed block. For example, a 56-byte
			// message reaches 14 words, and the 0x80 plus three zeros make 15, so it needs two
			// blocks. A 55-byte message ends at wordOffset 14 and fits in one block.
			if (this.wordOffset > 14) {
				this.ProcessBlock();
			}
			this.words[14] = (uint)(length >> 32);
			this.words[15] = (uint)length;
		}
	}

	/// <summary>
	/// output must have room for 20 bytes from offset.
	/// </summary>
	public int FinalizeHash(byte[] output, int offset) {
		{
			this.Pad();
			StoreBigEndian(this.h0, output, offset);
			StoreBigEndian(this.h1, output, offset + 4);
			StoreBigEndian(this.h2, output, offset + 8);
			StoreBigEndian(this.h3, output, offset + 12);
			StoreBigEndian(this.h4, output, offset + 16);
			this.Reset();
			return 20;
		}
	}

	// Object must be completely reset.
	public void Reset() {
		{
			this.byteCount = 0;
			this.bufferOffset = 0;
			Array.Clear(this.buffer, 0, this.buffer.Length);
			// These are the standard SHA-1 initial hash values.
			this.h0 = 0X67452301;
			this.h1 = 0XEFCDAB89;
			this.h2 = 0X98BADCFE;
			this.h3 = 0X10325476;
			this.h4 = 0XC3D2E1F0;
			this.wordOffset = 0;
			Array.Clear(this.words, 0, this.words.Length);
		}
	}

	/// <summary>
	/// Round functions: Choose serves steps 0–19, Parity serves 20–39 and 60–79, and Majority
	/// serves 40–59.
	/// </summary>
	private static uint Choose(uint x, uint y, uint z) {
		return (((x) & (y)) | (~(x) & (z)));
	}

	private static uint Parity(uint x, uint y, uint z) {
		return ((x) ^ (y) ^ (z));
	}

	private static uint Majority(uint x, uint y, uint z) {
		return (((x) & (y)) | ((x) & (z)) | ((y) & (z)));
	}

	private void ProcessBlock() {
		{
			int i;
			// Message schedule: each new word is the xor of four earlier words, rotated left by
			// one bit.
			for (i = 16; i < 80; i++) {
				{
					uint temp = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
					words[i] = (temp << 1) + (temp >> 31);
				}
			}
			uint a = h0;
			uint b = h1;
			uint c = h2;
			uint d = h3;
			uint e = h4;
			int index = 0;
			// Each loop pass does five steps and rotates which variable plays which role instead
			// of moving values, so the roles line up again after five steps. Four passes give the
			// 20 steps of each stage, and index runs through all 80 words.
			for (int round = 0; round < 4; round++) {
				{
					e += ((a << 5) | (a >> 27)) + Choose(b, c, d) + words[index++] + 0X5A827999;
					b = (b << 30) | (b >> 2);
					d += ((e << 5) | (e >> 27)) + Choose(a, b, c) + words[index++] + 0X5A827999;
					a = (a << 30) | (a >> 2);
					c += ((d << 5) | (d >> 27)) + Choose(e, a, b) + words[index++] + 0X5A827999;
					e = (e << 30) | (e >> 2);
					b += ((c << 5) | (c >> 27)) + Choose(d, e, a) + words[index++] + 0X5A827999;
					d = (d << 30) | (d >> 2);
					a += ((b << 5) | (b >> 27)) + Choose(c, d, e) + words[index++] + 0X5A827999;
					c = (c << 30) | (c >> 2);
				}
			}
			for (int round = 0; round < 4; round++) {
				{
					e += ((a << 5) | (a >> 27)) + Parity(b, c, d) + words[index++] + 0X6ED9EBA1;
					b = (b << 30) | (b >> 2);
					d += ((e << 5) | (e >> 27)) + Parity(a, b, c) + words[index++] + 0X6ED9EBA1;
					a = (a << 30) | (a >> 2);
					c += ((d << 5) | (d >> 27)) + Parity(e, a, b) + words[index++] + 0X6ED9EBA1;
					e = (e << 30) | (e >> 2);
					b += ((c << 5) | (c >> 27)) + Parity(d, e, a) + words[index++] + 0X6ED9EBA1;
					d = (d << 30) | (d >> 2);
					a += ((b << 5) | (b >> 27)) + Parity(c, d, e) + words[index++] + 0X6ED9EBA1;
					c = (c << 30) | (c >> 2);
				}
			}
			for (int round = 0; round < 4; round++) {
				{
					e += ((a << 5) | (a >> 27)) + Majority(b, c, d) + words[index++] + 0X8F1BBCDC;
					b = (b << 30) | (b >> 2);
					d += ((e << 5) | (e >> 27)) + Majority(a, b, c) + words[index++] + 0X8F1BBCDC;
					a = (a << 30) | (a >> 2);
					c += ((d << 5) | (d >> 27)) + Majority(e, a, b) + words[index++] + 0X8F1BBCDC;
					e = (e << 30) | (e >> 2);
					b += ((c << 5) | (c >> 27)) + Majority(d, e, a) + words[index++] + 0X8F1BBCDC;
					d = (d << 30) | (d >> 2);
					a += ((b << 5) | (b >> 27)) + Majority(c, d, e) + words[index++] + 0X8F1BBCDC;
					c = (c << 30) | (c >> 2);
				}
			}
			for (int round = 0; round < 4; round++) {
				{
					e += ((a << 5) | (a >> 27)) + Parity(b, c, d) + words[index++] + 0Xca62c1d6;
					b = (b << 30) | (b >> 2);
					d += ((e << 5) | (e >> 27)) + Parity(a, b, c) + words[index++] + 0Xca62c1d6;
					a = (a << 30) | (a >> 2);
					c += ((d << 5) | (d >> 27)) + Parity(e, a, b) + words[index++] + 0Xca62c1d6;
					e = (e << 30) | (e >> 2);
					b += ((c << 5) | (c >> 27)) + Parity(d, e, a) + words[index++] + 0Xca62c1d6;
					d = (d << 30) | (d >> 2);
					a += ((b << 5) | (b >> 27)) + Parity(c, d, e) + words[index++] + 0Xca62c1d6;
					c = (c << 30) | (c >> 2);
				}
			}
			this.h0 += a;
			this.h1 += b;
			this.h2 += c;
			this.h3 += d;
			this.h4 += e;
			// Clearing the first 16 words lets the next block start from zeros, which Pad and
			// AppendLength rely on for their zero fill.
			this.wordOffset = 0;
			Array.Clear(this.words, 0, 16);
		}
	}

	private static void StoreBigEndian(uint value, byte[] output, int offset) {
		{
			output[offset] = (byte)(value >> 24);
			output[offset + 1] = (byte)(value >> 16);
			output[offset + 2] = (byte)(value >> 8);
			output[offset + 3] = (byte)value;
		}
	}

	/// <summary>
	/// Reads four bytes, most significant first.
	/// </summary>
	private static uint LoadBigEndian(byte[] data, int offset) {
		{
			return (uint)((data[offset] << 24) |
			              (data[offset + 1] << 16) |
			              (data[offset + 2] << 8) |
			              (data[offset + 3]));
		}
	}

	public Sha1Hasher Clone() {
		{
			return new Sha1Hasher(this);
		}
	}

	/// <summary>
	/// Overwrites this hasher's state with the other's, whereas Clone makes a new instance.
	/// </summary>
	public void LoadState(Sha1Hasher other) {
		{
			this.CopyState(other);
		}
	}
}
