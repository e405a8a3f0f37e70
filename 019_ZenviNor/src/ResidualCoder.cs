/*
 * Encodes integer arrays into a BitWriter9, and also provides zigzag mapping and varint writing.
 * EncodeBlock compares two estimated costs and writes a mode byte. Mode 0 uses per-block bit
 * widths with a prefix code for the widths, and mode 1 uses a prefix code over the values
 * themselves. Both encoders call PrefixCodeEncoder.Finish, feed it symbols from last to first,
 * then call PrependHeader.
 */
using System;

internal sealed class ResidualCoder
{
	/// <summary>
	/// Maps signed values to non-negative ones: 0 becomes 0, 3 becomes 6, and -3 becomes (3 - 1)
	/// &lt;&lt; 1 | 1 = 5.
	/// </summary>
	public static void ZigZagEncode(IntView values, int count, IntView output)
	{
		for (int i = 0; i < count; i++)
		{
			int value = values[i];
			bool negative = value < 0;
			if (value < 0)
			{
				value = -value - 1;
			}
			value <<= 1;
			if (negative)
			{
				value |= 1;
			}
			output[i] = value;
		}
	}

	/// <summary>
	/// The inner loop reads whole blocks, so the length is expected to be a multiple of blockSize.
	/// Each width is Log2Floor of the block maximum plus one, or 1 when that maximum is not
	/// positive.
	/// </summary>
	public static void ComputeBlockWidths(IntView values, int blockSize, out IntView widths, out int maxValue)
	{
		widths = IntView.Allocate(values.GetLength() / blockSize);
		int index = 0;
		maxValue = 0;
		for (int i = 0; i < values.GetLength(); i += blockSize)
		{
			int blockMax = values[i];
			for (int j = 1; j < blockSize; j++)
			{
				if (blockMax < values[i + j])
				{
					blockMax = values[i + j];
				}
			}
			int bits = 0;
			if (blockMax > 0)
			{
				bits = NumericHelpers.Log2Floor((uint)blockMax);
			}
			if (blockMax > maxValue)
			{
				maxValue = blockMax;
			}
			widths[index++] = bits + 1;
		}
	}

	/// <summary>
	/// Estimates the bits needed by an ideal code as minus the sum of n * log2(n / count) over the
	/// symbol counts n. Symbols must lie in 0..maxSymbol. For the symbols 0, 0, 1, 1 the estimate
	/// is 4 bits.
	/// </summary>
	private static long ComputeEntropyBits(IntView symbols, int count, int maxSymbol, out int distinctCount)
	{
		int distinct = 0;
		int[] histogram = new int[maxSymbol + 1];
		for (int i = 0; i < count; i++)
		{
			histogram[symbols[i]]++;
		}
		double sum = 0.0;
		double total = count;
		double log2 = Math.Log(2.0);
		for (int j = 0; j < maxSymbol + 1; j++)
		{
			if (histogram[j] > 0)
			{
				distinct++;
				sum += (double)histogram[j] * Math.Log((double)histogram[j] / total) / log2;
			}
		}
		distinctCount = distinct;
		return (long)(0.0 - sum);
	}

	/// <summary>
	/// Charges 8 bits per distinct symbol, plus 8 more per distinct symbol and per 64 unused
	/// values. A range of 200 with 10 distinct gives 80 + 8 * (10 + 2) = 176.
	/// </summary>
	private static long EstimateTableBits(int symbolRange, int distinct)
	{
		long gaps = 8 * (distinct + (symbolRange - distinct) / 64);
		return 8 * distinct + gaps;
	}

	private static long EstimateBlockCost(IntView widths, int blockSize)
	{
		ulong totalWidth = 0uL;
		int i = 0;
		while (i < widths.GetLength())
		{
			totalWidth += (ulong)widths[i];
			i++;
		}
		long entropyBits = ComputeEntropyBits(widths, widths.GetLength(), 32, out var distinct);
		long tableBits = EstimateTableBits(distinct, distinct);
		// Total cost is the entropy of the width stream, plus its table, plus each block's width
		// times blockSize.
		return entropyBits + tableBits + (long)totalWidth * (long)blockSize;
	}

	private static long EstimateDirectCost(IntView values, int count, uint maxValue, out int distinctCount)
	{
		int distinct = 0;
		long entropyBits = ComputeEntropyBits(values, count, (int)maxValue, out distinct);
		long tableBits = EstimateTableBits((int)maxValue, distinct);
		distinctCount = distinct;
		return tableBits + entropyBits;
	}

	public static bool EncodeBlock(IntView values, int count, int blockSize, VertexLayout layout, BitWriter9 writer)
	{
		// Empty input writes nothing, not even the mode byte.
		if (values.GetLength() == 0)
		{
			return true;
		}
		if (blockSize == 0)
		{
			blockSize = 1;
		}
		ComputeBlockWidths(values, blockSize, out var widths, out var maxValue);
		long blockCost = EstimateBlockCost(widths, blockSize);
		int distinct = 0;
		long directCost = EstimateDirectCost(values, count, (uint)maxValue, out distinct);
		int valueBits = NumericHelpers.Log2Floor((uint)Math.Max(1, maxValue)) + 1;
		int mode;
		// A buffer offset on the layout forces the mode. Any value other than 0 or 1 writes the
		// mode byte and then returns false.
		if (layout != null && layout.GetBufferOffset().HasValue)
		{
			mode = layout.GetBufferOffset().Value;
		}
		else if (blockCost >= directCost && valueBits <= 18)
		{
			// Direct coding is chosen only when its estimate is no costlier and the maximum fits
			// in 18 bits.
			mode = 1;
		}
		else
		{
			mode = 0;
		}
		writer.Write((byte)mode);
		if (mode == 0)
		{
			return EncodeBlocked(values, blockSize, widths, writer);
		}
		if (mode == 1)
		{
			return EncodeDirect(values, count, (uint)maxValue, distinct, layout, writer);
		}
		return false;
	}

	private static bool EncodeBlocked(IntView values, int blockSize, IntView widths, BitWriter9 writer)
	{
		ulong[] frequencies = new ulong[32];
		for (int i = 0; i < widths.GetLength(); i++)
		{
			frequencies[widths[i]]++;
		}
		BitWriter9 bits = new BitWriter9();
		int bitCapacity = 32 * values.GetLength();
		PrefixCodeEncoder encoder = new PrefixCodeEncoder(5, frequencies, writer);
		encoder.Finish(writer);
		bits.BeginBits(bitCapacity, false);
		// Widths go to the encoder from the last block back, while payload bits are written from
		// the first block forward. With 8 values and blockSize 4, block 1's width pairs with block
		// 0's payload, then block 0's width pairs with block 1's payload.
		for (int position = values.GetLength() - blockSize; position >= 0; position -= blockSize)
		{
			int width = widths[position / blockSize];
			encoder.EncodeSymbol(width);
			int forward = values.GetLength() - blockSize - position;
			int forwardWidth = widths[forward / blockSize];
			for (int j = 0; j < blockSize; j++)
			{
				bits.WriteBits(forwardWidth, (uint)values[forward + j]);
			}
		}
		encoder.PrependHeader(writer);
		bits.EndBits();
		writer.Write(bits.GetBuffer(), bits.GetLength());
		return true;
	}

	private static bool EncodeDirect(IntView values, int count, uint maxValue, int distinctCount, VertexLayout layout, BitWriter9 writer)
	{
		int log = 0;
		if (distinctCount > 0)
		{
			log = NumericHelpers.Log2Floor((uint)distinctCount);
		}
		int codeBits = log + 1;
		// 2^18 or more distinct values end encoding with false.
		if (codeBits > 18)
		{
			return false;
		}
		// Component size adjusts the code length: below 4 takes off 2, 4 to 5 takes off 1, 8 to 9
		// adds 1, and above 9 adds 2. For example, 100 distinct values give Log2Floor(100) + 1 =
		// 7, which becomes 5 with size 3 before clamping to 1..18.
		if (layout != null)
		{
			int componentSize = layout.GetComponentSize();
			if (componentSize < 4)
			{
				codeBits -= 2;
			}
			else if (componentSize < 6)
			{
				codeBits--;
			}
			else if (componentSize > 9)
			{
				codeBits += 2;
			}
			else if (componentSize > 7)
			{
				codeBits++;
			}
		}
		codeBits = Math.Min(Math.Max(1, codeBits), 18);
		writer.Write((byte)codeBits);
		return EncodeSymbols(codeBits, values, count, maxValue, writer);
	}

	private static bool EncodeSymbols(int codeBits, IntView values, int count, uint maxValue, BitWriter9 writer)
	{
		// The table has maxValue + 1 entries, so every value must lie in 0..maxValue.
		ulong[] frequencies = new ulong[maxValue + 1];
		for (int i = 0; i < count; i++)
		{
			frequencies[values[i]]++;
		}
		PrefixCodeEncoder encoder = new PrefixCodeEncoder(codeBits, frequencies, writer);
		encoder.Finish(writer);
		for (int index = count - 1; index >= 0; index--)
		{
			encoder.EncodeSymbol(values[index]);
		}
		encoder.PrependHeader(writer);
		return true;
	}

	/// <summary>
	/// Writes 7 bits per byte, low bits first, setting 0x80 while more bytes follow, so 300 becomes
	/// 0xAC 0x02. Returns false only when writer.Write(byte) does.
	/// </summary>
	public static bool WriteVarint(ulong value, BitWriter9 writer)
	{
		byte current = 0;
		current = (byte)(current | value & 0x7F);
		if (value >= 128)
		{
			current = (byte)(current | 0x80u);
			if (!writer.Write(current))
			{
				return false;
			}
			if (!WriteVarint(value >> 7, writer))
			{
				return false;
			}
		}
		else if (!writer.Write(current))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Negative input is cast to uint, so -1 is written as the five bytes FF FF FF FF 0F.
	/// </summary>
	public static bool WriteVarint(int value, BitWriter9 writer)
	{
		return WriteVarint((uint)value, writer);
	}

	public static bool WriteVarint(uint value, BitWriter9 writer)
	{
		byte current = 0;
		current = (byte)(current | (value & 0x7Fu));
		if (value >= 128)
		{
			current = (byte)(current | 0x80u);
			if (!writer.Write(current))
			{
				return false;
			}
			if (!WriteVarint(value >> 7, writer))
			{
				return false;
			}
		}
		else if (!writer.Write(current))
		{
			return false;
		}
		return true;
	}
}
