/*
 * Computes a SHA-1 digest of a whole byte array in one call. ComputeHash feeds the data to Update,
 * which runs ProcessBlock on every full 64-byte block and keeps any tail in byteBlock.
 * FinishDigest then pads that tail through ProcessFinalBlock and writes the five 32-bit state
 * words out as 20 bytes. The state in digests, count, byteBlock and blockIndex is shared by these
 * methods and reset by Initialize, both in the constructor and after each hash, so one instance
 * can hash several arrays in turn; words is scratch space reused for every block.
 */
using System;

/// <summary>
/// The pure sha 1.
/// </summary>
internal sealed class Sha1Hasher
{
	/// <summary>
	/// The _digests.
	/// </summary>
	private uint[] digests;

	/// <summary>
	/// The _count.
	/// </summary>
	private ulong count;

	/// <summary>
	/// The _byte block.
	/// </summary>
	private byte[] byteBlock;

	/// <summary>
	/// The _block index.
	/// </summary>
	private int blockIndex;

	/// <summary>
	/// The _words 80.
	/// </summary>
	private uint[] words;

	/// <summary>
	/// The _hash.
	/// </summary>
	private byte[] hash;

	/// <summary>
	/// Initializes a new instance of the <see cref="Sha1Hasher" /> class.
	/// </summary>
	internal Sha1Hasher()
	{
		// Five 32-bit chaining values that form the running SHA-1 state; every block updates them
		// and FinishDigest serializes them.
		digests = new uint[5];

		// Holds up to 63 bytes left over between Update and the final padding; blockIndex counts
		// how many of them are valid.
		byteBlock = new byte[64];

		// Message schedule for one block: 16 words taken from the input, expanded to 80 in
		// ProcessBlock.
		words = new uint[80];

		// Must run after the arrays exist, since it writes into digests.
		Initialize();
	}

	/// <summary>
	/// Computes the hash.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <returns>Hash as byte array</returns>
	internal byte[] ComputeHash(byte[] data)
	{
		// Null is rejected. An empty array is valid and hashes to the digest of zero bytes through
		// padding alone.
		if (data == null)
		{
			throw new ArgumentNullException("data");
		}

		Update(data, 0, data.Length);

		// The result is also kept in the hash field, which holds the last digest until the next
		// call.
		hash = FinishDigest();

		// Resets count, blockIndex and the chaining values so the next call starts fresh; without
		// this, the next digest would build on this one's final state.
		Initialize();

		return hash;
	}

	/// <summary>
	/// Updates the specified array.
	/// </summary>
	/// <param name="array">The array.</param>
	/// <param name="ibStart">The ib start.</param>
	/// <param name="cbSize">Size of the cb.</param>
	private void Update(byte[] array, int ibStart, int cbSize)
	{
		int i;

		// A partly filled byteBlock is topped up first. If the new bytes still do not fill it,
		// they are only appended and no block is processed.
		if (blockIndex != 0)
		{
			if (cbSize < 64 - blockIndex)
			{
				Buffer.BlockCopy(array, ibStart, byteBlock, blockIndex, cbSize);
				blockIndex += cbSize;
				return;
			}

			// Example: with blockIndex 60, 4 bytes complete the block, the block is hashed, and
			// the remaining input is handled from ibStart + 4.
			i = 64 - blockIndex;
			Buffer.BlockCopy(array, ibStart, byteBlock, blockIndex, i);
			ProcessBlock(byteBlock, 0);
			blockIndex = 0;
			ibStart += i;
			cbSize -= i;
		}

		// Hashes whole blocks straight from the caller's array without copying. For cbSize 130 it
		// processes offsets 0 and 64 and leaves 2 bytes over.
		for (i = 0; i < cbSize - cbSize % 64; i += 64)
		{
			ProcessBlock(array, ibStart + i);
		}

		// In that example the 2-byte tail lands at byteBlock[0] and byteBlock[1], and blockIndex
		// becomes 2, ready for padding later.
		if (cbSize % 64 != 0)
		{
			Buffer.BlockCopy(array, cbSize - cbSize % 64 + ibStart, byteBlock, 0, cbSize % 64);
			blockIndex = cbSize % 64;
		}
	}

	/// <summary>
	/// Finals the digest.
	/// </summary>
	/// <returns>Hash as byte array</returns>
	private byte[] FinishDigest()
	{
		byte[] hash = new byte[20];

		// Pads and hashes the buffered tail first, so digests holds the final state before it is
		// read.
		ProcessFinalBlock(byteBlock, 0, blockIndex);

		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				// Writes each word most significant byte first: j = 0 shifts by 24 and j = 3 by 0,
				// giving the big-endian output SHA-1 defines.
				hash[i * 4 + j] = (byte)(digests[i] >> 8 * (3 - j));
			}
		}

		return hash;
	}

	/// <summary>
	/// Initialize the computation.
	/// </summary>
	private void Initialize()
	{
		count = 0uL;

		blockIndex = 0;

		// Standard SHA-1 initial hash values; changing any of them changes every digest.
		digests[0] = 1732584193u;
		digests[1] = 4023233417u;
		digests[2] = 2562383102u;
		digests[3] = 271733878u;
		digests[4] = 3285377520u;
	}

	/// <summary>
	/// Process the current buffer content
	/// </summary>
	/// <param name="buffer">The buffer.</param>
	/// <param name="ibStart">The ib start.</param>
	private void ProcessBlock(byte[] buffer, int ibStart)
	{
		// count tracks the bytes already hashed in whole blocks, so it stays a multiple of 64
		// until final padding. ProcessFinalBlock adds the tail length to it to get the message
		// length.
		count += 64uL;

		// Reads 16 big-endian 32-bit words from the 64 bytes at ibStart; the caller must make sure
		// all 64 bytes exist.
		for (int i = 0; i < 16; i++)
		{
			//Proccess input buffer in U32 chunks (16*32 bit = BLOCK SIZE)
			words[i] = ((uint)buffer[ibStart + i * 4] << 24) | ((uint)buffer[ibStart + i * 4 + 1] << 16) | ((uint)buffer[ibStart + i * 4 + 2] << 8) | buffer[ibStart + i * 4 + 3];
		}

		for (int i = 16; i < 80; i++)
		{
			// Each of the 64 added words is the XOR of four earlier words, rotated left by one
			// bit.
			words[i] = (words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16]) << 1 | (words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16]) >> 31;
		}

		// Works on copies of the five state words. The 80 steps below are unrolled, and instead of
		// shifting a to e after each step the names rotate roles, so the updated variable cycles
		// e, d, c, b, a.
		uint a = digests[0];
		uint b = digests[1];
		uint c = digests[2];
		uint d = digests[3];
		uint e = digests[4];
		// Steps 0 to 19 use the choice function, written as (c ^ d) & b ^ d, which equals (b & c)
		// | (~b & d), with the first round constant. Each step adds a rotated left by 5 and the
		// schedule word, then rotates b left by 30.
		e += (a << 5 | a >> 27) + ((c ^ d) & b ^ d) + 1518500249u + words[0];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + ((b ^ c) & a ^ c) + 1518500249u + words[1];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + ((a ^ b) & e ^ b) + 1518500249u + words[2];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + ((e ^ a) & d ^ a) + 1518500249u + words[3];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + ((d ^ e) & c ^ e) + 1518500249u + words[4];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + ((c ^ d) & b ^ d) + 1518500249u + words[5];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + ((b ^ c) & a ^ c) + 1518500249u + words[6];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + ((a ^ b) & e ^ b) + 1518500249u + words[7];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + ((e ^ a) & d ^ a) + 1518500249u + words[8];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + ((d ^ e) & c ^ e) + 1518500249u + words[9];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + ((c ^ d) & b ^ d) + 1518500249u + words[10];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + ((b ^ c) & a ^ c) + 1518500249u + words[11];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + ((a ^ b) & e ^ b) + 1518500249u + words[12];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + ((e ^ a) & d ^ a) + 1518500249u + words[13];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + ((d ^ e) & c ^ e) + 1518500249u + words[14];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + ((c ^ d) & b ^ d) + 1518500249u + words[15];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + ((b ^ c) & a ^ c) + 1518500249u + words[16];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + ((a ^ b) & e ^ b) + 1518500249u + words[17];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + ((e ^ a) & d ^ a) + 1518500249u + words[18];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + ((d ^ e) & c ^ e) + 1518500249u + words[19];
		c = (c << 30 | c >> 2);

		// Steps 20 to 39 use the parity function b ^ c ^ d with the second round constant.
		e += (a << 5 | a >> 27) + (b ^ c ^ d) + 1859775393u + words[20];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a ^ b ^ c) + 1859775393u + words[21];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e ^ a ^ b) + 1859775393u + words[22];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d ^ e ^ a) + 1859775393u + words[23];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c ^ d ^ e) + 1859775393u + words[24];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + (b ^ c ^ d) + 1859775393u + words[25];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a ^ b ^ c) + 1859775393u + words[26];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e ^ a ^ b) + 1859775393u + words[27];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d ^ e ^ a) + 1859775393u + words[28];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c ^ d ^ e) + 1859775393u + words[29];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + (b ^ c ^ d) + 1859775393u + words[30];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a ^ b ^ c) + 1859775393u + words[31];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e ^ a ^ b) + 1859775393u + words[32];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d ^ e ^ a) + 1859775393u + words[33];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c ^ d ^ e) + 1859775393u + words[34];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + (b ^ c ^ d) + 1859775393u + words[35];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a ^ b ^ c) + 1859775393u + words[36];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e ^ a ^ b) + 1859775393u + words[37];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d ^ e ^ a) + 1859775393u + words[38];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c ^ d ^ e) + 1859775393u + words[39];
		c = (c << 30 | c >> 2);

		// Steps 40 to 59 use the majority function, which sets each bit where at least two of the
		// three inputs are set, with the third round constant.
		e += (a << 5 | a >> 27) + (b & c | b & d | c & d) + 2400959708u + words[40];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a & b | a & c | b & c) + 2400959708u + words[41];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e & a | e & b | a & b) + 2400959708u + words[42];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d & e | d & a | e & a) + 2400959708u + words[43];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c & d | c & e | d & e) + 2400959708u + words[44];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + (b & c | b & d | c & d) + 2400959708u + words[45];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a & b | a & c | b & c) + 2400959708u + words[46];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e & a | e & b | a & b) + 2400959708u + words[47];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d & e | d & a | e & a) + 2400959708u + words[48];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c & d | c & e | d & e) + 2400959708u + words[49];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + (b & c | b & d | c & d) + 2400959708u + words[50];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a & b | a & c | b & c) + 2400959708u + words[51];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e & a | e & b | a & b) + 2400959708u + words[52];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d & e | d & a | e & a) + 2400959708u + words[53];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c & d | c & e | d & e) + 2400959708u + words[54];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + (b & c | b & d | c & d) + 2400959708u + words[55];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a & b | a & c | b & c) + 2400959708u + words[56];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e & a | e & b | a & b) + 2400959708u + words[57];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d & e | d & a | e & a) + 2400959708u + words[58];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c & d | c & e | d & e) + 2400959708u + words[59];
		c = (c << 30 | c >> 2);

		// Steps 60 to 79 return to the parity function with the fourth round constant.
		e += (a << 5 | a >> 27) + (b ^ c ^ d) + 3395469782u + words[60];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a ^ b ^ c) + 3395469782u + words[61];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e ^ a ^ b) + 3395469782u + words[62];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d ^ e ^ a) + 3395469782u + words[63];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c ^ d ^ e) + 3395469782u + words[64];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + (b ^ c ^ d) + 3395469782u + words[65];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a ^ b ^ c) + 3395469782u + words[66];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e ^ a ^ b) + 3395469782u + words[67];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d ^ e ^ a) + 3395469782u + words[68];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c ^ d ^ e) + 3395469782u + words[69];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + (b ^ c ^ d) + 3395469782u + words[70];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a ^ b ^ c) + 3395469782u + words[71];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e ^ a ^ b) + 3395469782u + words[72];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d ^ e ^ a) + 3395469782u + words[73];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c ^ d ^ e) + 3395469782u + words[74];
		c = (c << 30 | c >> 2);

		e += (a << 5 | a >> 27) + (b ^ c ^ d) + 3395469782u + words[75];
		b = (b << 30 | b >> 2);

		d += (e << 5 | e >> 27) + (a ^ b ^ c) + 3395469782u + words[76];
		a = (a << 30 | a >> 2);

		c += (d << 5 | d >> 27) + (e ^ a ^ b) + 3395469782u + words[77];
		e = (e << 30 | e >> 2);

		b += (c << 5 | c >> 27) + (d ^ e ^ a) + 3395469782u + words[78];
		d = (d << 30 | d >> 2);

		a += (b << 5 | b >> 27) + (c ^ d ^ e) + 3395469782u + words[79];
		c = (c << 30 | c >> 2);

		// Adds this block's result into the chaining values. This relies on uint addition wrapping
		// modulo 2^32, the unchecked default.
		digests[0] += a;
		digests[1] += b;
		digests[2] += c;
		digests[3] += d;
		digests[4] += e;
	}

	/// <summary>
	/// Finalize the computation
	/// </summary>
	/// <param name="buffer">The buffer.</param>
	/// <param name="ibStart">The ib start.</param>
	/// <param name="cbSize">Size of the cb.</param>
	private void ProcessFinalBlock(byte[] buffer, int ibStart, int cbSize)
	{
		// Total message length in bytes: the whole blocks already counted plus the cbSize tail
		// bytes.
		ulong val = count + (uint)cbSize;

		// cbFill is the number of bytes from the end of the tail to offset 56 of a block, with the
		// 0x80 marker included, which leaves 8 bytes for the length. Example: 3 tail bytes give
		// cbFill 53 and a 64-byte padded buffer.
		int cbFill = 56 - (int)(val & 63uL);

		// A tail of 56 or more bytes leaves no room for the marker and the length, so a whole
		// extra block is added. Example: 60 tail bytes give 56 - 60 = -4, raised to 60, for a
		// 128-byte buffer.
		if (cbFill < 1)
		{
			cbFill += 64;
		}

		byte[] padding = new byte[cbSize + cbFill + 8];

		int i;
		for (i = 0; i < cbSize; i++)
		{
			padding[i] = buffer[i + ibStart];
		}

		// The byte 0x80 is the single 1 bit that SHA-1 padding appends right after the message.
		padding[cbSize] = 128;
		// A new array is already zeroed, so this loop only makes the zero fill explicit.
		for (i = cbSize + 1; i < cbSize + cbFill; i++)
		{
			padding[i] = 0;
		}

		// Shifting left by 3 turns the byte count into a bit count; 3 bytes give 24.
		ulong num2 = val << 3;

		// The bit length fills the last 8 bytes at cbSize + cbFill, which is always 56 or 120.
		WriteLength(num2, padding, cbSize + cbFill);

		ProcessBlock(padding, 0);

		// A 128-byte padded buffer spans two blocks, and the second one carries the length, so it
		// must be hashed too.
		if (cbSize + cbFill + 8 == 128)
		{
			ProcessBlock(padding, 64);
		}
	}

	/// <summary>
	/// bit concatenation procedure to reach 512 bit alignment
	/// </summary>
	/// <param name="val">The val.</param>
	/// <param name="array">The array.</param>
	/// <param name="endIndex">The index.</param>
	internal void WriteLength(ulong val, byte[] array, int endIndex)
	{
		// Writes val big-endian across eight bytes starting at endIndex; the caller must leave
		// those eight bytes free.
		array[endIndex++] = (byte)(val >> 56);
		array[endIndex++] = (byte)(val >> 48);
		array[endIndex++] = (byte)(val >> 40);
		array[endIndex++] = (byte)(val >> 32);
		array[endIndex++] = (byte)(val >> 24);
		array[endIndex++] = (byte)(val >> 16);
		array[endIndex++] = (byte)(val >> 8);
		array[endIndex] = (byte)val;
	}
}
