/*
 * Quantizes 8x8 sample blocks for JPEG-style encoding, working in a fixed order. BuildBlockTables
 * must run first. For each component it caches an eight-times copy of that component's
 * quantization table and assigns the table to that component's block slots in sequence.
 * QuantizeBlocks then level-shifts each block by the sample precision and runs ForwardDct on it.
 * It divides every coefficient by the matching cached divisor with rounding and writes the results
 * back into the caller's blocks.
 */
using System;

internal sealed class JpegBlockEncoder2
{
	private readonly DecoderState3 decoderState;

	private bool prepared;

	/// <summary>
	/// Up to four cached divisor tables, indexed by table number. Each holds 64 entries, and each
	/// entry is the source quantization value shifted left by 3.
	/// </summary>
	private readonly int[][] scaledQuantTables = new int[4][];

	/// <summary>
	/// Maps each block slot to its quantization table, with room for ten slots.
	/// </summary>
	private readonly QuantTable[] blockQuantTables = new QuantTable[10];

	public JpegBlockEncoder2(DecoderState3 comp)
	{
		decoderState = comp;
	}

	public bool GetPrepared()
	{
		return prepared;
	}

	public void SetPrepared(bool value)
	{
		prepared = value;
	}

	/// <summary>
	/// Slot order follows component order. Each component fills GetPairHigh() × GetPairLow()
	/// consecutive slots, so a 2×2 component followed by two 1×1 components uses slots 0–3, 4 and
	/// 5.
	/// </summary>
	public void BuildBlockTables()
	{
		int i;
		int blockIndex = 0;
		for (int j = 0; j < decoderState.GetHeader().GetComponents().Length; j++)
		{
			PngHeader3 component = decoderState.GetHeader().GetComponents()[j];
			byte tableIndex = component.GetInterlace();
			int k;
			QuantTable table = decoderState.GetEntries()[tableIndex];
			// Scaling is done once per table number, so components that share a table reuse the
			// cached copy. For example, a quant value of 16 becomes 128.
			if (scaledQuantTables[tableIndex] == null)
			{
				scaledQuantTables[tableIndex] = new int[64];
				for (i = 0; i < 64; i++)
				{
					scaledQuantTables[tableIndex][i] = table.quantValues[i] << 3;
				}
			}
			for (int row = 0; row < component.GetPairHigh(); row++)
			{
				for (k = 0; k < component.GetPairLow(); k++)
				{
					blockQuantTables[blockIndex] = table;
					blockIndex++;
				}
			}
		}
		// Only marks the encoder as prepared; nothing in QuantizeBlocks checks this flag.
		SetPrepared(value: true);
	}

	/// <summary>
	/// Modifies the passed blocks in place and returns the same array. Each block index is also
	/// used as an index into the slots that BuildBlockTables filled.
	/// </summary>
	public short[][] QuantizeBlocks(short[][] blocks)
	{
		int divisor;
		int value;
		int coefficientIndex;
		int blockIndex;
		int j;
		int k;
		// Without a palette the precision is 8 bits; a palette can override it.
		byte precision = 8;
		if (decoderState.GetPalette() != null)
		{
			precision = decoderState.GetPalette().GetPrecision();
		}
		int[][] tables = scaledQuantTables;
		for (blockIndex = 0; blockIndex < blocks.Length; blockIndex++)
		{
			short[] block = blocks[blockIndex];
			int[] coefficients = new int[64];
			if (precision == 8)
			{
				for (j = 0; j < 64; j++)
				{
					// Centres 8-bit samples on zero: sample 200 gives 72, and sample 0 gives -128.
					coefficients[j] = (sbyte)(block[j] - 128);
				}
			}
			else if (precision == 12)
			{
				for (k = 0; k < 64; k++)
				{
					// Centres 12-bit samples on zero by subtracting 2048.
					coefficients[k] = (short)(block[k] - 2048);
				}
			}
			else
			{
				// Any precision other than 8 or 12 stops quantization with an exception.
				throw new NotSupportedException("Unknown precision.");
			}
			byte tableId = blockQuantTables[blockIndex].GetTableId();
			coefficients = ForwardDct(coefficients);
			for (coefficientIndex = 0; coefficientIndex < 64; coefficientIndex++)
			{
				divisor = tables[tableId][coefficientIndex];
				value = coefficients[coefficientIndex];
				// Rounds the magnitude so that negative values round the same way as positive
				// ones. With divisor 16, -100 becomes 100 + 8 = 108, then 108 / 16 = 6, giving -6.
				// With -5, 5 + 8 = 13 is below 16, so the result is 0.
				if (value < 0)
				{
					value = -value;
					value += divisor >> 1;
					value = ((value >= divisor) ? (value / divisor) : 0);
					value = -value;
				}
				else
				{
					value += divisor >> 1;
					value = ((value >= divisor) ? (value / divisor) : 0);
				}
				// The quantized value overwrites the original sample in the caller's block.
				block[coefficientIndex] = (short)value;
			}
		}
		return blocks;
	}

	/// <summary>
	/// Runs an in-place integer transform on a 64-entry array in row-major 8x8 order. The first
	/// loop handles rows (offset steps by 8). The second handles columns (offset steps by 1 and
	/// reads at stride 8). Each output is formed from sums and differences of mirrored entries and
	/// fixed integer multipliers, then rounded with a right shift.
	/// </summary>
	private static int[] ForwardDct(int[] data)
	{
		int offset = 0;
		int pass;
		for (pass = 7; pass >= 0; pass--)
		{
			int tmp0 = data[offset] + data[offset + 7];
			int tmp7 = data[offset] - data[offset + 7];
			int tmp1 = data[offset + 1] + data[offset + 6];
			int tmp6 = data[offset + 1] - data[offset + 6];
			int tmp2 = data[offset + 2] + data[offset + 5];
			int tmp5 = data[offset + 2] - data[offset + 5];
			int tmp3 = data[offset + 3] + data[offset + 4];
			int tmp4 = data[offset + 3] - data[offset + 4];
			int tmp10 = tmp0 + tmp3;
			int tmp13 = tmp0 - tmp3;
			int tmp11 = tmp1 + tmp2;
			int tmp12 = tmp1 - tmp2;
			// The row pass keeps two extra low bits. Even outputs are shifted up by 2, while the
			// multiplied outputs are rounded with +1024 and then shifted right by 11.
			data[offset] = (tmp10 + tmp11) << 2;
			data[offset + 4] = (tmp10 - tmp11) << 2;
			int z1 = (tmp12 + tmp13) * 4433;
			data[offset + 2] = (z1 + tmp13 * 6270 + 1024) >> 11;
			data[offset + 6] = (z1 + tmp12 * -15137 + 1024) >> 11;
			z1 = tmp4 + tmp7;
			int z2 = tmp5 + tmp6;
			int z3 = tmp4 + tmp6;
			int z4 = tmp5 + tmp7;
			int z5 = (z3 + z4) * 9633;
			tmp4 *= 2446;
			tmp5 *= 16819;
			tmp6 *= 25172;
			tmp7 *= 12299;
			z1 *= -7373;
			z2 *= -20995;
			z3 *= -16069;
			z4 *= -3196;
			z3 += z5;
			z4 += z5;
			data[offset + 7] = (tmp4 + z1 + z3 + 1024) >> 11;
			data[offset + 5] = (tmp5 + z2 + z4 + 1024) >> 11;
			data[offset + 3] = (tmp6 + z2 + z3 + 1024) >> 11;
			data[offset + 1] = (tmp7 + z1 + z4 + 1024) >> 11;
			offset += 8;
		}
		offset = 0;
		for (pass = 7; pass >= 0; pass--)
		{
			int tmp0 = data[offset] + data[offset + 56];
			// In the column pass the differences and products are held in long, so the
			// multiplications cannot wrap at int range before the rounded shift by 15.
			long tmp7 = data[offset] - data[offset + 56];
			int tmp1 = data[offset + 8] + data[offset + 48];
			long tmp6 = data[offset + 8] - data[offset + 48];
			int tmp2 = data[offset + 16] + data[offset + 40];
			long tmp5 = data[offset + 16] - data[offset + 40];
			int tmp3 = data[offset + 24] + data[offset + 32];
			long tmp4 = data[offset + 24] - data[offset + 32];
			int tmp10 = tmp0 + tmp3;
			long tmp13 = tmp0 - tmp3;
			int tmp11 = tmp1 + tmp2;
			long tmp12 = tmp1 - tmp2;
			// Removes the two extra bits kept by the row pass, rounding with +2 before the shift.
			data[offset] = (tmp10 + tmp11 + 2) >> 2;
			data[offset + 32] = (tmp10 - tmp11 + 2) >> 2;
			long z1 = (tmp12 + tmp13) * 4433;
			data[offset + 16] = (int)((z1 + tmp13 * 6270 + 16384) >> 15);
			data[offset + 48] = (int)((z1 + tmp12 * -15137 + 16384) >> 15);
			z1 = tmp4 + tmp7;
			long z2 = tmp5 + tmp6;
			long z3 = tmp4 + tmp6;
			long z4 = tmp5 + tmp7;
			long z5 = (z3 + z4) * 9633;
			tmp4 *= 2446;
			tmp5 *= 16819;
			tmp6 *= 25172;
			tmp7 *= 12299;
			z1 *= -7373;
			z2 *= -20995;
			z3 *= -16069;
			z4 *= -3196;
			z3 += z5;
			z4 += z5;
			data[offset + 56] = (int)((tmp4 + z1 + z3 + 16384) >> 15);
			data[offset + 40] = (int)((tmp5 + z2 + z4 + 16384) >> 15);
			data[offset + 24] = (int)((tmp6 + z2 + z3 + 16384) >> 15);
			data[offset + 8] = (int)((tmp7 + z1 + z4 + 16384) >> 15);
			offset++;
		}
		return data;
	}
}
