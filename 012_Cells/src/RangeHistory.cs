/*
 * Builds multi-level decode tables for canonical prefix codes from per-symbol bit lengths, storing
 * three-int entries in a table array the caller supplies. BuildTree does the work. The two
 * builders run it over stretches of a code-length array, write a message to the OutputSink on
 * failure and report -3, while GetFixedTables hands out static tables. The work arrays belong to
 * the instance and are cleared before each build, so one instance must not run two builds at once.
 */
using System;

internal sealed class RangeHistory
{
	internal static readonly int[] FixedLiteralTable;

	internal static readonly int[] FixedDistanceTable;

	internal static readonly int[] LengthBaseTable;

	internal static readonly int[] LengthExtraTable;

	internal static readonly int[] DistanceBaseTable;

	internal static readonly int[] DistanceExtraTable;

	internal int[] RootTable;

	internal int[] WorkSpace;

	internal int[] BitLengthCounts;

	internal int[] TableEntry;

	internal int[] OffsetTable;

	internal int[] BitOffsets;

	private int BuildTree(int[] lengths, int offset, int count, int simpleCount, int[] baseValues, int[] extraBits, int[] tableStart, int[] bitDepth, int[] table, int[] used, int[] values)
	{
		int pos = 0;
		int code = count;
		do
		{
			BitLengthCounts[lengths[offset + pos]]++;
			pos++;
		}
		while (--code != 0);
		// When every length is zero the result is an empty table: start -1, depth 0, success.
		if (BitLengthCounts[0] == count)
		{
			tableStart[0] = -1;
			bitDepth[0] = 0;
			return 0;
		}
		// The root width is the requested bitDepth, clamped between the shortest and longest
		// lengths in use.
		int bits = bitDepth[0];
		int j = 1;
		for (; j <= 15; j++)
		{
			if (BitLengthCounts[j] != 0)
			{
				break;
			}
		}
		int length = j;
		if (bits < j)
		{
			bits = j;
		}
		for (code = 15; code != 0; code--)
		{
			if (BitLengthCounts[code] != 0)
			{
				break;
			}
		}
		int maxLength = code;
		if (bits > code)
		{
			bits = code;
		}
		bitDepth[0] = bits;
		int dummy;
		// dummy counts the unused codes at each length, and a negative value means the lengths are
		// oversubscribed (-3). Leftover codes are added to the longest length so that every slot
		// gets filled. Lengths {1,2} leave one code free, so that build ends with -5.
		for (dummy = 1 << j; j < code; j++)
		{
			if ((dummy -= BitLengthCounts[j]) < 0)
			{
				return -3;
			}
			dummy <<= 1;
		}
		if ((dummy -= BitLengthCounts[code]) < 0)
		{
			return -3;
		}
		BitLengthCounts[code] += dummy;
		// Prefix sums give each length its first slot, and symbols are then sorted by length, with
		// ties kept in symbol order. Lengths {2,1,3,3} give values 1, 0, 2, 3.
		BitOffsets[1] = (j = 0);
		pos = 1;
		int slot = 2;
		while (--code != 0)
		{
			BitOffsets[slot] = (j += BitLengthCounts[pos]);
			slot++;
			pos++;
		}
		code = 0;
		pos = 0;
		do
		{
			if ((j = lengths[offset + pos]) != 0)
			{
				values[BitOffsets[j]++] = code;
			}
			pos++;
		}
		while (++code < count);
		count = BitOffsets[maxLength];
		BitOffsets[0] = code = 0;
		pos = 0;
		int level = -1;
		int shift = -bits;
		OffsetTable[0] = 0;
		int tableOffset = 0;
		int tableSize = 0;
		for (; length <= maxLength; length++)
		{
			int remaining = BitLengthCounts[length];
			int fill;
			while (remaining-- != 0)
			{
				// A sub-table opens when the code is longer than the current level covers. It is
				// sized to the fewest bits that hold the remaining codes, at most bits, and the
				// build fails with -3 past 1440 entries in total. Each non-root table is linked by
				// an entry in its parent.
				while (length > shift + bits)
				{
					level++;
					shift += bits;
					tableSize = maxLength - shift;
					tableSize = (tableSize > bits) ? bits : tableSize;
					fill = 1 << (j = length - shift);
					if (fill > remaining + 1)
					{
						fill -= remaining + 1;
						slot = length;
						if (j < tableSize)
						{
							while (++j < tableSize)
							{
								if ((fill <<= 1) <= BitLengthCounts[++slot])
								{
									break;
								}
								fill -= BitLengthCounts[slot];
							}
						}
					}
					tableSize = 1 << j;
					if (used[0] + tableSize > 1440)
					{
						return -3;
					}
					OffsetTable[level] = (tableOffset = used[0]);
					used[0] += tableSize;
					if (level != 0)
					{
						BitOffsets[level] = code;
						TableEntry[0] = (sbyte)j;
						TableEntry[1] = (sbyte)bits;
						j = auu.vtc(code, shift - bits);
						TableEntry[2] = tableOffset - OffsetTable[level - 1] - j;
						Array.Copy(TableEntry, 0, table, (OffsetTable[level - 1] + j) * 3, 3);
					}
					else
					{
						tableStart[0] = tableOffset;
					}
				}
				// An entry is [op, bits used at this level, value]. Padding slots get op 192.
				// Symbols below simpleCount get 0, or 96 from 256 up. Others get 80 plus their
				// extra bits, along with the base value.
				TableEntry[1] = (sbyte)(length - shift);
				if (pos >= count)
				{
					TableEntry[0] = 192;
				}
				else if (values[pos] < simpleCount)
				{
					TableEntry[0] = (sbyte)((values[pos] < 256) ? 0 : 96);
					TableEntry[2] = values[pos++];
				}
				else
				{
					TableEntry[0] = (sbyte)(extraBits[values[pos] - simpleCount] + 16 + 64);
					TableEntry[2] = baseValues[values[pos++] - simpleCount];
				}
				fill = 1 << length - shift;
				// The entry repeats every 2^(length-shift) slots, so every longer index that
				// shares these bits finds it.
				for (j = auu.vtc(code, shift); j < tableSize; j += fill)
				{
					Array.Copy(TableEntry, 0, table, (tableOffset + j) * 3, 3);
				}
				for (j = 1 << length - 1; (code & j) != 0; code ^= j, j = auu.vtc(j, 1))
				{
				}
				code ^= j;
				int mask = (1 << shift) - 1;
				while ((code & mask) != BitOffsets[level])
				{
					level--;
					shift -= bits;
					mask = (1 << shift) - 1;
				}
			}
		}
		// An incomplete code is accepted only when every used length is 1.
		if (dummy == 0 || maxLength == 1)
		{
			return 0;
		}
		return -5;
	}

	internal int BuildCodeLengthTree(int[] codeLengths, int[] bitDepth, int[] tableStart, int[] table, OutputSink sink)
	{
		// All 19 symbols are below simpleCount, so no base or extra tables are needed. An
		// incomplete code or a zero depth becomes -3.
		ResetWorkArrays(19);
		RootTable[0] = 0;
		int result = BuildTree(codeLengths, 0, 19, 19, null, null, tableStart, bitDepth, table, RootTable, WorkSpace);
		if (result == -3)
		{
			sink.blec = StringPool.Lookup(-188244909);
		}
		else if (result == -5 || bitDepth[0] == 0)
		{
			sink.blec = StringPool.Lookup(-188244991);
			result = -3;
		}
		return result;
	}

	internal int BuildLiteralAndDistanceTrees(int literalCount, int distanceCount, int[] codeLengths, int[] literalBits, int[] distanceBits, int[] literalTableStart, int[] distanceTableStart, int[] table, OutputSink sink)
	{
		ResetWorkArrays(288);
		RootTable[0] = 0;
		int result = BuildTree(codeLengths, 0, literalCount, 257, LengthBaseTable, LengthExtraTable, literalTableStart, literalBits, table, RootTable, WorkSpace);
		if (result != 0 || literalBits[0] == 0)
		{
			if (result == -3)
			{
				sink.blec = StringPool.Lookup(-188244757);
			}
			else if (result != -4)
			{
				sink.blec = StringPool.Lookup(-188244782);
				result = -3;
			}
			return result;
		}
		ResetWorkArrays(288);
		// Distances follow the literalCount literal lengths and have simpleCount 0, so each one
		// uses the base and extra tables. RootTable is not reset, so distance tables come after
		// the literal ones. Zero distance bits fail only when literalCount exceeds 257.
		result = BuildTree(codeLengths, literalCount, distanceCount, 0, DistanceBaseTable, DistanceExtraTable, distanceTableStart, distanceBits, table, RootTable, WorkSpace);
		if (result != 0 || (distanceBits[0] == 0 && literalCount > 257))
		{
			if (result == -3)
			{
				sink.blec = StringPool.Lookup(-188244807);
			}
			else if (result == -5)
			{
				sink.blec = StringPool.Lookup(-188244838);
				result = -3;
			}
			else if (result != -4)
			{
				sink.blec = StringPool.Lookup(-188244101);
				result = -3;
			}
			return result;
		}
		return 0;
	}

	internal static int GetFixedTables(int[] literalBits, int[] distanceBits, int[][] literalTable, int[][] distanceTable, OutputSink sink)
	{
		literalBits[0] = 9;
		distanceBits[0] = 5;
		// Callers get the shared static arrays, so writing into them changes the tables every
		// caller sees.
		literalTable[0] = FixedLiteralTable;
		distanceTable[0] = FixedDistanceTable;
		return 0;
	}

	private void ResetWorkArrays(int size)
	{
		if (RootTable == null)
		{
			RootTable = new int[1];
			WorkSpace = new int[size];
			BitLengthCounts = new int[16];
			TableEntry = new int[3];
			OffsetTable = new int[15];
			BitOffsets = new int[16];
		}
		else
		{
			// On later calls WorkSpace grows only when it is too small, and only its first size
			// entries are cleared. RootTable is left for callers to reset.
			if (WorkSpace.Length < size)
			{
				WorkSpace = new int[size];
			}
			Array.Clear(WorkSpace, 0, size);
			Array.Clear(BitLengthCounts, 0, 16);
			TableEntry[0] = 0;
			TableEntry[1] = 0;
			TableEntry[2] = 0;
			Array.Clear(OffsetTable, 0, 15);
			Array.Clear(BitOffsets, 0, 16);
		}
	}
}
