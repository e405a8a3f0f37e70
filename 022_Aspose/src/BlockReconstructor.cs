/*
 * Turns one 8x8 block of quantized coefficients into eight rows of eight output bytes by
 * dequantizing them and running a separable integer inverse DCT. The constructor gives each
 * channel of the frame header its own 64-entry copy of the matching quantization table, keyed by
 * channel kind. Each ReconstructBlock call looks that copy up by the component ID it is passed.
 * Both overloads first run a column pass from the short coefficients into the caller's 64-int
 * dequant workspace. They then run a row pass from that workspace through a clamp lookup table
 * into the destination. The overloads differ only in the clamp table's element type, its index
 * range and the final shift.
 */
using System.Collections.Generic;

internal sealed class BlockReconstructor
{
	/// <summary>
	/// Per-channel dequantization tables of 64 entries, keyed by channel kind; filled once in the
	/// constructor and only read afterwards.
	/// </summary>
	private readonly Dictionary<int, int[]> quantTables;

	private readonly FrameHeader2 frameHeader;

	/// <param name="frameHeader">Frame header</param>
	public BlockReconstructor(FrameHeader2 frameHeader)
	{
		this.frameHeader = frameHeader;
		quantTables = new Dictionary<int, int[]>();
		foreach (LayerBlendHeader componentChannel in this.frameHeader.GetComponentInfo().GetChannels())
		{
			// The table starts as all zeros, so a channel whose flag matches no quantization table
			// ID keeps a zero table and every block for it dequantizes to zero; a later channel
			// with the same kind replaces an earlier one's table.
			quantTables[componentChannel.GetKind()] = new int[64];
			Dictionary<int, QuantizationTable>.ValueCollection.Enumerator enumerator = this.frameHeader.GetQuantizationTables().Values.GetEnumerator();
			while (enumerator.MoveNext())
			{
				QuantizationTable current = enumerator.Current;
				// The break below ends the search at the first table whose ID equals the channel
				// flag.
				bool obj = current.GetTableId() != componentChannel.GetFlag();
				if (!obj)
				{
					// Exactly 64 entries are copied, so a source table shorter than 64 makes
					// Array.Copy throw an ArgumentException.
					System.Array.Copy(current.Table, 0, quantTables[componentChannel.GetKind()], 0, 64);
					break;
				}
			}
		}
	}

	/// <param name="data">Source input data with DC coefficients</param>
	/// <param name="iD">Component ID</param>
	/// <param name="dest">Destination output data</param>
	/// <param name="startIndex">Start row in output data</param>
	/// <param name="x">Column offset in output data</param>
	/// <param name="stride">Increment of output iteration</param>
	public unsafe void ReconstructBlock(short* data, int iD, byte* dest, int startIndex, int x, int stride, byte* clamp, int offset, int* dequant)
	{
		// dequant is caller-owned scratch of at least 64 ints; the column pass writes all 64
		// entries, so its earlier contents do not matter.
		int* ptr = dequant;
		// Pinning lets the loops walk the table with the same pointer steps as the coefficients;
		// an iD that is not among the constructor's channel kinds throws KeyNotFoundException
		// here.
		fixed (int* table = quantTables[iD])
		{
			int* ptr2 = table;
			// The caller's offset plus 128 is added to every output sample before the clamp
			// lookup, moving the signed transform result into the table's index range.
			int num = offset + 128;
			// Column pass: each of the eight iterations handles one column, and data, the table
			// pointer and the workspace pointer all advance by one element at its end.
			for (int i = 8; i > 0; i--)
			{
				// Byte offsets 16, 32 … 112 on a short pointer are rows 1 to 7 of the current
				// column; when all are zero only the DC term remains and the column is flat.
				if (*(short*)((nint)data + 16) == 0L && *(short*)((nint)data + 32) == 0L && *(short*)((nint)data + 48) == 0L && *(short*)((nint)data + 64) == 0L && *(short*)((nint)data + 80) == 0L && *(short*)((nint)data + 96) == 0L && *(short*)((nint)data + 112) == 0L)
				{
					// The shift by 2 matches the full path below, whose 13-bit fixed-point
					// products are rounded down by only 11 bits; e.g. coefficient 3 with table
					// entry 10 puts 120 in all eight rows of this workspace column.
					int num2 = (*data * *ptr2) << 2;
					*ptr = num2;
					*(int*)((nint)ptr + 32) = num2;
					*(int*)((nint)ptr + 64) = num2;
					*(int*)((nint)ptr + 96) = num2;
					*(int*)((nint)ptr + 128) = num2;
					*(int*)((nint)ptr + 160) = num2;
					*(int*)((nint)ptr + 192) = num2;
					*(int*)((nint)ptr + 224) = num2;
					// Advance one column: 2 bytes per short coefficient, 4 bytes per int table and
					// workspace entry.
					data = (short*)((nint)data + 2);
					ptr2 = (int*)((nint)ptr2 + 4);
					ptr = (int*)((nint)ptr + 4);
					continue;
				}
				// Even part: each coefficient is multiplied by the table entry at the same index,
				// so both arrays must share one element order; rows 2 and 6 go through a shared
				// product and two rotation multipliers.
				int num3 = *(short*)((nint)data + 32) * *(int*)((nint)ptr2 + 64);
				int num4 = *(short*)((nint)data + 96) * *(int*)((nint)ptr2 + 192);
				int num5 = (num3 + num4) * 4433;
				int num6 = num5 + num4 * -15137;
				int num7 = num5 + num3 * 6270;
				num3 = *data * *ptr2;
				num4 = *(short*)((nint)data + 64) * *(int*)((nint)ptr2 + 128);
				// Rows 0 and 4 are shifted left by 13 to reach the same fixed-point scale as the
				// multiplied rows before the butterflies combine them.
				int num8 = num3 + num4 << 13;
				int num9 = num3 - num4 << 13;
				int num10 = num8 + num7;
				int num11 = num8 - num7;
				int num12 = num9 + num6;
				int num13 = num9 - num6;
				// Odd part: rows 7, 5, 3 and 1 are summed in pairs and multiplied so each of the
				// four odd outputs needs only one extra sum.
				num8 = *(short*)((nint)data + 112) * *(int*)((nint)ptr2 + 224);
				num9 = *(short*)((nint)data + 80) * *(int*)((nint)ptr2 + 160);
				num6 = *(short*)((nint)data + 48) * *(int*)((nint)ptr2 + 96);
				num7 = *(short*)((nint)data + 16) * *(int*)((nint)ptr2 + 32);
				int num14 = num8 + num7;
				num3 = num9 + num6;
				num4 = num8 + num6;
				int num15 = num9 + num7;
				int num16 = (num4 + num15) * 9633;
				num8 *= 2446;
				num9 *= 16819;
				num6 *= 25172;
				num7 *= 12299;
				num14 *= -7373;
				num3 *= -20995;
				num4 *= -16069;
				num15 *= -3196;
				num4 += num16;
				num15 += num16;
				num8 += num14 + num4;
				num9 += num3 + num15;
				num6 += num3 + num4;
				// The writes below pair each even term with an odd term as sum and difference for
				// output rows 0 and 7, 1 and 6, 2 and 5, and 3 and 4, each rounded by adding 1024
				// before the shift by 11.
				num7 += num14 + num15;
				*ptr = num10 + num7 + 1024 >> 11;
				*(int*)((nint)ptr + 224) = num10 - num7 + 1024 >> 11;
				*(int*)((nint)ptr + 32) = num12 + num6 + 1024 >> 11;
				*(int*)((nint)ptr + 192) = num12 - num6 + 1024 >> 11;
				*(int*)((nint)ptr + 64) = num13 + num9 + 1024 >> 11;
				*(int*)((nint)ptr + 160) = num13 - num9 + 1024 >> 11;
				*(int*)((nint)ptr + 96) = num11 + num8 + 1024 >> 11;
				*(int*)((nint)ptr + 128) = num11 - num8 + 1024 >> 11;
				data = (short*)((nint)data + 2);
				ptr2 = (int*)((nint)ptr2 + 4);
				ptr = (int*)((nint)ptr + 4);
			}
			// Row pass: reread the workspace from its start at eight ints per row, and point dest
			// at the block's top-left pixel, startIndex rows of stride bytes down and x bytes
			// across.
			ptr = dequant;
			dest += startIndex * stride + x;
			for (int j = 0; j < 8; j++)
			{
				// Byte offsets 4 to 28 are entries 1 to 7 of the current row; if all are zero the
				// whole output row gets one value.
				if (*(int*)((nint)ptr + 4) == 0L && *(int*)((nint)ptr + 8) == 0L && *(int*)((nint)ptr + 12) == 0L && *(int*)((nint)ptr + 16) == 0L && *(int*)((nint)ptr + 20) == 0L && *(int*)((nint)ptr + 24) == 0L && *(int*)((nint)ptr + 28) == 0L)
				{
					// The shift by 5 drops the 2 bits kept from the column pass and divides by 8,
					// with +16 rounding. The 0x3FF mask keeps the index in 0..1023, so clamp needs
					// at least 1024 entries, and negative sums wrap to the top. Example: entry 120
					// with offset 0 gives 128 + 4 = 132.
					byte b = clamp[(num + ((*ptr + 16) >> 5)) & 0x3FF];
					*dest = b;
					dest[1] = b;
					dest[2] = b;
					dest[3] = b;
					dest[4] = b;
					dest[5] = b;
					dest[6] = b;
					dest[7] = b;
				}
				else
				{
					// Full row transform: the same even and odd structure as the column pass,
					// applied to workspace values that are already dequantized.
					int num20 = ptr[2];
					int num19 = ptr[6];
					int num18 = (num20 + num19) * 4433;
					int num22 = num18 + num19 * -15137;
					int num21 = num18 + num20 * 6270;
					int num23 = *ptr + ptr[4] << 13;
					int num24 = *ptr - ptr[4] << 13;
					int num25 = num23 + num21;
					int num26 = num23 - num21;
					int num27 = num24 + num22;
					int num28 = num24 - num22;
					num23 = ptr[7];
					num24 = ptr[5];
					num22 = ptr[3];
					num21 = ptr[1];
					num18 = num23 + num21;
					num20 = num24 + num22;
					num19 = num23 + num22;
					int num17 = num24 + num21;
					int num29 = (num19 + num17) * 9633;
					num23 *= 2446;
					num24 *= 16819;
					num22 *= 25172;
					num21 *= 12299;
					num18 *= -7373;
					num20 *= -20995;
					num19 *= -16069;
					num17 *= -3196;
					num19 += num29;
					num17 += num29;
					num23 += num18 + num19;
					num24 += num20 + num17;
					num22 += num20 + num19;
					// Each output below is shifted by 18 (13 fixed-point bits, the 2 kept bits and
					// the divide by 8), rounded by adding 131072, level-shifted by num and masked
					// before the clamp lookup.
					num21 += num18 + num17;
					*dest = clamp[(num + ((num25 + num21 + 131072) >> 18)) & 0x3FF];
					dest[7] = clamp[(num + ((num25 - num21 + 131072) >> 18)) & 0x3FF];
					dest[1] = clamp[(num + ((num27 + num22 + 131072) >> 18)) & 0x3FF];
					dest[6] = clamp[(num + ((num27 - num22 + 131072) >> 18)) & 0x3FF];
					dest[2] = clamp[(num + ((num28 + num24 + 131072) >> 18)) & 0x3FF];
					dest[5] = clamp[(num + ((num28 - num24 + 131072) >> 18)) & 0x3FF];
					dest[3] = clamp[(num + ((num26 + num23 + 131072) >> 18)) & 0x3FF];
					dest[4] = clamp[(num + ((num26 - num23 + 131072) >> 18)) & 0x3FF];
				}
				// The next workspace row is 32 bytes on, and dest moves down one output row.
				ptr = (int*)((nint)ptr + 32);
				dest += stride;
			}
		}
	}

	/// <param name="data">Source input data with DC coefficients</param>
	/// <param name="iD">Component ID</param>
	/// <param name="dest">Destination output data</param>
	/// <param name="startIndex">Start row in output data</param>
	/// <param name="x">Column offset in output data</param>
	/// <param name="stride">Increment of output iteration</param>
	public unsafe void ReconstructBlock(short* data, int iD, byte* dest, int startIndex, int x, int stride, short* clamp, int offset, int* dequant)
	{
		int* ptr = dequant;
		fixed (int* table = quantTables[iD])
		{
			int* ptr2 = table;
			// Apart from this level shift of offset plus 2048, both passes match the byte
			// overload; only the clamp table type, the mask and the final shift differ.
			int num = offset + 2048;
			for (int i = 8; i > 0; i--)
			{
				if (*(short*)((nint)data + 16) == 0L && *(short*)((nint)data + 32) == 0L && *(short*)((nint)data + 48) == 0L && *(short*)((nint)data + 64) == 0L && *(short*)((nint)data + 80) == 0L && *(short*)((nint)data + 96) == 0L && *(short*)((nint)data + 112) == 0L)
				{
					int num2 = (*data * *ptr2) << 2;
					*ptr = num2;
					*(int*)((nint)ptr + 32) = num2;
					*(int*)((nint)ptr + 64) = num2;
					*(int*)((nint)ptr + 96) = num2;
					*(int*)((nint)ptr + 128) = num2;
					*(int*)((nint)ptr + 160) = num2;
					*(int*)((nint)ptr + 192) = num2;
					*(int*)((nint)ptr + 224) = num2;
					data = (short*)((nint)data + 2);
					ptr2 = (int*)((nint)ptr2 + 4);
					ptr = (int*)((nint)ptr + 4);
					continue;
				}
				int num3 = *(short*)((nint)data + 32) * *(int*)((nint)ptr2 + 64);
				int num4 = *(short*)((nint)data + 96) * *(int*)((nint)ptr2 + 192);
				int num5 = (num3 + num4) * 4433;
				int num6 = num5 + num4 * -15137;
				int num7 = num5 + num3 * 6270;
				num3 = *data * *ptr2;
				num4 = *(short*)((nint)data + 64) * *(int*)((nint)ptr2 + 128);
				int num8 = num3 + num4 << 13;
				int num9 = num3 - num4 << 13;
				int num10 = num8 + num7;
				int num11 = num8 - num7;
				int num12 = num9 + num6;
				int num13 = num9 - num6;
				num8 = *(short*)((nint)data + 112) * *(int*)((nint)ptr2 + 224);
				num9 = *(short*)((nint)data + 80) * *(int*)((nint)ptr2 + 160);
				num6 = *(short*)((nint)data + 48) * *(int*)((nint)ptr2 + 96);
				num7 = *(short*)((nint)data + 16) * *(int*)((nint)ptr2 + 32);
				int num14 = num8 + num7;
				num3 = num9 + num6;
				num4 = num8 + num6;
				int num15 = num9 + num7;
				int num16 = (num4 + num15) * 9633;
				num8 *= 2446;
				num9 *= 16819;
				num6 *= 25172;
				num7 *= 12299;
				num14 *= -7373;
				num3 *= -20995;
				num4 *= -16069;
				num15 *= -3196;
				num4 += num16;
				num15 += num16;
				num8 += num14 + num4;
				num9 += num3 + num15;
				num6 += num3 + num4;
				num7 += num14 + num15;
				*ptr = num10 + num7 + 1024 >> 11;
				*(int*)((nint)ptr + 224) = num10 - num7 + 1024 >> 11;
				*(int*)((nint)ptr + 32) = num12 + num6 + 1024 >> 11;
				*(int*)((nint)ptr + 192) = num12 - num6 + 1024 >> 11;
				*(int*)((nint)ptr + 64) = num13 + num9 + 1024 >> 11;
				*(int*)((nint)ptr + 160) = num13 - num9 + 1024 >> 11;
				*(int*)((nint)ptr + 96) = num11 + num8 + 1024 >> 11;
				*(int*)((nint)ptr + 128) = num11 - num8 + 1024 >> 11;
				data = (short*)((nint)data + 2);
				ptr2 = (int*)((nint)ptr2 + 4);
				ptr = (int*)((nint)ptr + 4);
			}
			ptr = dequant;
			dest += startIndex * stride + x;
			for (int j = 0; j < 8; j++)
			{
				if (*(int*)((nint)ptr + 4) == 0L && *(int*)((nint)ptr + 8) == 0L && *(int*)((nint)ptr + 12) == 0L && *(int*)((nint)ptr + 16) == 0L && *(int*)((nint)ptr + 20) == 0L && *(int*)((nint)ptr + 24) == 0L && *(int*)((nint)ptr + 28) == 0L)
				{
					// The mask 0x3FFF means this clamp table needs at least 16384 entries, and the
					// short read from it is shifted right by 4 to give the stored byte. Example:
					// entry 120 with offset 0 gives index 2048 + 4 = 2052.
					short num17 = clamp[(num + ((*ptr + 16) >> 5)) & 0x3FFF];
					byte b = (byte)((int)num17 >> 4);
					*dest = b;
					dest[1] = b;
					dest[2] = b;
					dest[3] = b;
					dest[4] = b;
					dest[5] = b;
					dest[6] = b;
					dest[7] = b;
				}
				else
				{
					int num21 = ptr[2];
					int num20 = ptr[6];
					int num19 = (num21 + num20) * 4433;
					int num23 = num19 + num20 * -15137;
					int num22 = num19 + num21 * 6270;
					int num24 = *ptr + ptr[4] << 13;
					int num25 = *ptr - ptr[4] << 13;
					int num26 = num24 + num22;
					int num27 = num24 - num22;
					int num28 = num25 + num23;
					int num29 = num25 - num23;
					num24 = ptr[7];
					num25 = ptr[5];
					num23 = ptr[3];
					num22 = ptr[1];
					num19 = num24 + num22;
					num21 = num25 + num23;
					num20 = num24 + num23;
					int num18 = num25 + num22;
					int num30 = (num20 + num18) * 9633;
					num24 *= 2446;
					num25 *= 16819;
					num23 *= 25172;
					num22 *= 12299;
					num19 *= -7373;
					num21 *= -20995;
					num20 *= -16069;
					num18 *= -3196;
					num20 += num30;
					num18 += num30;
					num24 += num19 + num20;
					num25 += num21 + num18;
					num23 += num21 + num20;
					num22 += num19 + num18;
					// Every sample here follows the byte overload's index computation, only masked
					// to 0x3FFF, and the byte cast keeps bits 4 to 11 of the clamped value.
					int num3 = (num + ((num26 + num22 + 131072) >> 18)) & 0x3FFF;
					short num17 = clamp[num3];
					*dest = (byte)((int)num17 >> 4);
					num3 = (num + ((num26 - num22 + 131072) >> 18)) & 0x3FFF;
					num17 = clamp[num3];
					dest[7] = (byte)((int)num17 >> 4);
					num3 = (num + ((num28 + num23 + 131072) >> 18)) & 0x3FFF;
					num17 = clamp[num3];
					dest[1] = (byte)((int)num17 >> 4);
					num3 = (num + ((num28 - num23 + 131072) >> 18)) & 0x3FFF;
					num17 = clamp[num3];
					dest[6] = (byte)((int)num17 >> 4);
					num3 = (num + ((num29 + num25 + 131072) >> 18)) & 0x3FFF;
					num17 = clamp[num3];
					dest[2] = (byte)((int)num17 >> 4);
					num3 = (num + ((num29 - num25 + 131072) >> 18)) & 0x3FFF;
					num17 = clamp[num3];
					dest[5] = (byte)((int)num17 >> 4);
					num3 = (num + ((num27 + num24 + 131072) >> 18)) & 0x3FFF;
					num17 = clamp[num3];
					dest[3] = (byte)((int)num17 >> 4);
					num3 = (num + ((num27 - num24 + 131072) >> 18)) & 0x3FFF;
					num17 = clamp[num3];
					dest[4] = (byte)((int)num17 >> 4);
				}
				ptr = (int*)((nint)ptr + 32);
				dest += stride;
			}
		}
	}
}
