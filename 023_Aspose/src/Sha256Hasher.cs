/*
 * Computes a 256-bit SHA-256 digest incrementally through the HashAlgorithm pipeline. HashCore
 * compresses whole 64-byte blocks with ProcessBlock and keeps any partial tail in buffer.
 * HashFinal pads that tail with a 0x80 byte, zeros and the big-endian bit length, compresses the
 * last one or two blocks, and returns the eight state words big-endian. state, buffer,
 * bufferLength and processedBytes carry over between calls, and Initialize resets all four.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

internal sealed class Sha256Hasher : HashAlgorithm
{
	public Sha256Hasher()
	{
		// 256 bits matches the 32 bytes that Finish returns: eight words of four bytes each.
		this.HashSizeValue = 256;
		this.Initialize();
	}

	public override void Initialize()
	{
		this.state = new uint[] { 1779033703U, 3144134277U, 1013904242U, 2773480762U, 1359893119U, 2600822924U, 528734635U, 1541459225U };
		this.processedBytes = 0L;
		this.bufferLength = 0;
		this.buffer = new byte[64];
	}

	protected override void HashCore(byte[] array, int ibStart, int cbSize)
	{
		// A partial block left by an earlier call is topped up first. For example, with 60 bytes
		// buffered, 3 new bytes are only appended, giving 63. With 10 new bytes, 4 fill the block,
		// the block is compressed, and 6 go on to the loop below.
		if (this.bufferLength > 0)
		{
			int count;
			if (cbSize < 64 - this.bufferLength)
			{
				Array.Copy(array, ibStart, this.buffer, this.bufferLength, cbSize);
				this.bufferLength += cbSize;
				return;
			}
			else
			{
				count = 64 - this.bufferLength;
				Array.Copy(array, ibStart, this.buffer, this.bufferLength, count);
				this.ProcessBlock(this.buffer, 0);
				this.processedBytes += 64L;
				this.bufferLength = 0;
				ibStart += count;
				cbSize -= count;
			}
		}
		int i = 0;
		// Whole blocks are compressed straight from the caller's array, so 150 bytes give two
		// blocks (128 bytes) and a 22-byte remainder.
		while (i < cbSize - cbSize % 64)
		{
			this.ProcessBlock(array, ibStart + i);
			this.processedBytes += 64L;
			i += 64;
		}
		int remainder = cbSize % 64;
		if (remainder != 0)
		{
			// The tail sits after the whole blocks and waits in buffer for more input or for
			// padding.
			Array.Copy(array, cbSize - remainder + ibStart, this.buffer, 0, remainder);
			this.bufferLength = remainder;
		}
	}

	protected override byte[] HashFinal()
	{
		// The buffered tail is empty when the input length is a multiple of 64, and padding still
		// produces one block.
		return this.Finish(this.buffer, 0, this.bufferLength);
	}

	private void ProcessBlock(byte[] data, int offset)
	{
		uint[] schedule = new uint[64];
		uint a = this.state[0];
		uint b = this.state[1];
		uint c = this.state[2];
		uint d = this.state[3];
		uint e = this.state[4];
		uint f = this.state[5];
		uint g = this.state[6];
		uint h = this.state[7];
		// Each 64-byte block yields 16 big-endian words, and schedule entries 16 to 63 are
		// expanded from them.
		uint[] words = Sha256Hasher.ToUInt32BigEndian(data, offset, 64);
		Array.Copy(words, 0, schedule, 0, words.Length);
		for (int i = 16; i < 64; i++)
		{
			schedule[i] = ((schedule[i - 2] >> 17 | schedule[i - 2] << 15) ^ (schedule[i - 2] >> 19 | schedule[i - 2] << 13) ^ schedule[i - 2] >> 10) + schedule[i - 7] + ((schedule[i - 15] >> 7 | schedule[i - 15] << 25) ^ (schedule[i - 15] >> 18 | schedule[i - 15] << 14) ^ schedule[i - 15] >> 3) + schedule[i - 16];
		}
		for (int i = 0; i < 64; i++)
		{
			uint temp1 = h + ((e >> 6 | e << 26) ^ (e >> 11 | e << 21) ^ (e >> 25 | e << 7)) + (((e & f) ^ (~e & g)) + Sha256Hasher.RoundConstants[i] + schedule[i]);
			uint temp2 = ((a >> 2 | a << 30) ^ (a >> 13 | a << 19) ^ (a >> 22 | a << 10)) + ((a & b) ^ (a & c) ^ (b & c));
			h = g;
			g = f;
			f = e;
			e = d + temp1;
			d = c;
			c = b;
			b = a;
			a = temp1 + temp2;
		}
		// Adding the round output back into state chains each block onto all the earlier ones.
		this.state[0] += a;
		this.state[1] += b;
		this.state[2] += c;
		this.state[3] += d;
		this.state[4] += e;
		this.state[5] += f;
		this.state[6] += g;
		this.state[7] += h;
	}

	private byte[] Finish(byte[] data, int offset, int count)
	{
		this.PadAndProcess(data, offset, count);
		List<byte> list = new List<byte>();
		foreach (uint word in this.state)
		{
			byte[] bytes = Sha256Hasher.ToBigEndianBytes(new uint[] { word }, 0, 1);
			list.AddRange(bytes);
		}
		return list.ToArray();
	}

	private void PadAndProcess(byte[] data, int offset, int count)
	{
		// Here & binds after +, so this is the message length mod 64, which equals count because
		// processedBytes is a multiple of 64. 56 minus that leaves room for the 8-byte length, and
		// at least one byte is kept for 0x80. A 3-byte tail gives padding 53 and one 64-byte
		// block, while a 56-byte tail gives padding 64 and a 128-byte block.
		int padding = (int)((long)count + this.processedBytes & 63L);
		padding = 56 - padding;
		if (padding < 1)
		{
			padding += 64;
		}
		byte[] block = new byte[count + padding + 8];
		Array.Copy(data, offset, block, 0, count);
		block[count] = 128;
		// This is the bit length of the whole message: for example, 64 processed bytes plus 3
		// buffered bytes give 536, stored big-endian in the last 8 bytes.
		ulong bitLength = ((ulong)this.processedBytes + (ulong)count) * 8UL;
		Array.Copy(Sha256Hasher.ToBigEndianBytes(new ulong[] { bitLength }, 0, 1), 0, block, block.Length - 8, 8);
		this.ProcessBlock(block, 0);
		if (block.Length == 128)
		{
			this.ProcessBlock(block, 64);
		}
	}

	private static uint[] ToUInt32BigEndian(byte[] data, int offset, int count)
	{
		if (count + offset > data.Length)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405837997));
		}
		if (count % 4 != 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405624886));
		}
		uint[] result = new uint[count / 4];
		int i = 0;
		int index = offset;
		while (i < result.Length)
		{
			// Bytes 01 02 03 04 become 0x01020304.
			result[i] = (uint)(data[index++] << 24 | data[index++] << 16 | data[index++] << 8 | data[index++]);
			i++;
		}
		return result;
	}

	private static byte[] ToBigEndianBytes(ulong[] values, int offset, int count)
	{
		if (count + offset > values.Length)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405837984));
		}
		// 268435455 × 8 = 2147483640, so count * 8 cannot overflow int.
		if (count > 268435455)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405837680));
		}
		byte[] result = new byte[count * 8];
		for (int i = offset; i < offset + count; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				// Byte j of each value goes to slot 7 - j, which puts the most significant byte
				// first.
				result[(i - offset) * 8 + (7 - j)] = (byte)(values[i] >> j * 8);
			}
		}
		return result;
	}

	private static byte[] ToBigEndianBytes(uint[] values, int offset, int count)
	{
		if (count + offset > values.Length)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405837997));
		}
		// 536870911 × 4 = 2147483644, so count * 4 stays within int.
		if (count > 536870911)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405837657));
		}
		byte[] result = new byte[count * 4];
		for (int i = offset; i < offset + count; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				result[(i - offset) * 4 + (3 - j)] = (byte)(values[i] >> j * 8);
			}
		}
		return result;
	}

	private byte[] buffer;

	/// <summary>
	/// Counts the bytes waiting in buffer, from 0 to 63 between HashCore calls.
	/// </summary>
	private int bufferLength;

	/// <summary>
	/// Counts the bytes already compressed; it only grows by 64, so it is always a multiple of 64.
	/// </summary>
	private long processedBytes;

	private uint[] state = new uint[] { 1779033703U, 3144134277U, 1013904242U, 2773480762U, 1359893119U, 2600822924U, 528734635U, 1541459225U };

	/// <summary>
	/// One constant per round, indexed by the round number in ProcessBlock.
	/// </summary>
	private static uint[] RoundConstants = new uint[]
	{
		1116352408U, 1899447441U, 3049323471U, 3921009573U, 961987163U, 1508970993U, 2453635748U, 2870763221U, 3624381080U, 310598401U,
		607225278U, 1426881987U, 1925078388U, 2162078206U, 2614888103U, 3248222580U, 3835390401U, 4022224774U, 264347078U, 604807628U,
		770255983U, 1249150122U, 1555081692U, 1996064986U, 2554220882U, 2821834349U, 2952996808U, 3210313671U, 3336571891U, 3584528711U,
		113926993U, 338241895U, 666307205U, 773529912U, 1294757372U, 1396182291U, 1695183700U, 1986661051U, 2177026350U, 2456956037U,
		2730485921U, 2820302411U, 3259730800U, 3345764771U, 3516065817U, 3600352804U, 4094571909U, 275423344U, 430227734U, 506948616U,
		659060556U, 883997877U, 958139571U, 1322822218U, 1537002063U, 1747873779U, 1955562222U, 2024104815U, 2227730452U, 2361852424U,
		2428436474U, 2756734187U, 3204031479U, 3329325298U
	};
}
