/*
 * Builds deflate Huffman codes from symbol frequencies. BuildHuffmanTree heaps the used symbols
 * and merges the two least frequent until one root remains. ComputeBitLengths turns tree depth
 * into code lengths capped at the table's maximum, and AssignCodes gives canonical codes,
 * bit-reversed. TreeNodes holds two shorts per node: frequency or code at the even index, parent
 * or length at the odd one.
 */
using System;

internal sealed class DeflateTrees
{
	internal static readonly int[] BaseLengths;

	internal static readonly int[] BaseDistances;

	internal static readonly int[] LengthExtraBits;

	internal static readonly sbyte[] BitLengthOrder;

	private static readonly sbyte[] DistanceCodes;

	internal static readonly sbyte[] LengthCodes;

	internal static readonly int[] BitLengthExtraBits;

	internal static readonly int[] DistanceExtraBits;

	internal short[] TreeNodes;

	internal int MaxCode;

	internal CodeTable2 StaticTable;

	/// <summary>
	/// Distances of 256 and above use the table's upper part, indexed by the distance shifted right
	/// by seven: 1000 reads entry 263.
	/// </summary>
	internal static int DistanceCode(int distance)
	{
		if (distance < 256)
		{
			return DistanceCodes[distance];
		}
		return DistanceCodes[256 + Utf8Helpers.ShiftRightUnsigned(distance, 7)];
	}

	internal void ComputeBitLengths(DeflateState state)
	{
		int bits;
		int heapIndex;
		short[] tree = TreeNodes;
		short[] staticValues = StaticTable.shortValues;
		int[] extraBits = StaticTable.intValues;
		int extraBase = StaticTable.firstIndex;
		int maxLength = StaticTable.thirdIndex;
		int overflow = 0;
		for (bits = 0; bits <= 15; bits++)
		{
			state.fchi[bits] = 0;
		}
		tree[state.fchj[state.fchl] * 2 + 1] = 0;
		for (heapIndex = state.fchl + 1; heapIndex < 573; heapIndex++)
		{
			int node = state.fchj[heapIndex];
			// Later heap entries come after their parents, so the odd slot still holds the parent
			// index, and the parent's length is already final.
			bits = tree[tree[node * 2 + 1] * 2 + 1] + 1;
			if (bits > maxLength)
			{
				bits = maxLength;
				overflow++;
			}
			tree[node * 2 + 1] = (short)bits;
			// Internal nodes get a depth but are neither counted nor costed.
			if (node > MaxCode)
			{
				continue;
			}
			state.fchi[bits]++;
			int extra = 0;
			if (node >= extraBase)
			{
				extra = extraBits[node - extraBase];
			}
			short frequency = tree[node * 2];
			state.fchr += frequency * (bits + extra);
			if (staticValues != null)
			{
				state.fchs += frequency * (staticValues[node * 2 + 1] + extra);
			}
		}
		if (overflow == 0)
		{
			return;
		}
		// Each pass moves a leaf from the deepest non-full length down one level, which makes room
		// for two over-long codes, so overflow drops by two.
		do
		{
			bits = maxLength - 1;
			while (state.fchi[bits] == 0)
			{
				bits--;
			}
			state.fchi[bits]--;
			state.fchi[bits + 1] = (short)(state.fchi[bits + 1] + 2);
			state.fchi[maxLength]--;
			overflow -= 2;
		}
		while (overflow > 0);
		// Reassigns the adjusted lengths to leaves, walking back from the heap end, and corrects
		// fchr by each change times the frequency.
		for (bits = maxLength; bits != 0; bits--)
		{
			int count = state.fchi[bits];
			while (count != 0)
			{
				int member = state.fchj[--heapIndex];
				if (member <= MaxCode)
				{
					if (tree[member * 2 + 1] != bits)
					{
						state.fchr = (int)(state.fchr + ((long)bits - (long)tree[member * 2 + 1]) * tree[member * 2]);
						tree[member * 2 + 1] = (short)bits;
					}
					count--;
				}
			}
		}
	}

	internal void BuildHuffmanTree(DeflateState state)
	{
		int index;
		int maxCode;
		short[] tree = TreeNodes;
		short[] staticValues = StaticTable.shortValues;
		int elementCount = StaticTable.secondIndex;
		maxCode = -1;
		state.fchk = 0;
		state.fchl = 573;
		for (index = 0; index < elementCount; index++)
		{
			if (tree[index * 2] != 0)
			{
				state.fchj[++state.fchk] = (maxCode = index);
				state.fchm[index] = 0;
			}
			else
			{
				tree[index * 2 + 1] = 0;
			}
		}
		// Forces at least two codes by adding symbols of frequency 1, using index 0 or 1 while
		// free; fchr and fchs are reduced to offset them.
		while (state.fchk < 2)
		{
			index = (state.fchj[++state.fchk] = ((maxCode < 2) ? (++maxCode) : 0));
			tree[index * 2] = 1;
			state.fchm[index] = 0;
			state.fchr--;
			if (staticValues != null)
			{
				state.fchs -= staticValues[index * 2 + 1];
			}
		}
		MaxCode = maxCode;
		for (index = state.fchk / 2; index >= 1; index--)
		{
			state.fcic(tree, index);
		}
		int node = elementCount;
		do
		{
			index = state.fchj[1];
			state.fchj[1] = state.fchj[state.fchk--];
			state.fcic(tree, 1);
			int second = state.fchj[1];
			state.fchj[--state.fchl] = index;
			state.fchj[--state.fchl] = second;
			// The merged node's frequency is the sum of its children's, its depth is one more than
			// the deeper child's, and both children record it as their parent.
			tree[node * 2] = (short)(tree[index * 2] + tree[second * 2]);
			state.fchm[node] = (sbyte)(Math.Max((byte)state.fchm[index], (byte)state.fchm[second]) + 1);
			tree[index * 2 + 1] = (tree[second * 2 + 1] = (short)node);
			state.fchj[1] = node++;
			state.fcic(tree, 1);
		}
		while (state.fchk >= 2);
		state.fchj[--state.fchl] = state.fchj[1];
		ComputeBitLengths(state);
		AssignCodes(tree, maxCode, state.fchi);
	}

	internal static void AssignCodes(short[] tree, int maxCode, short[] bitLengthCounts)
	{
		int bits;
		int code;
		int length;
		short[] nextCode = new short[16];
		short value = 0;
		for (bits = 1; bits <= 15; bits++)
		{
			// Gives the canonical first code for each length: (previous + count of the next
			// shorter length) << 1. Lengths 1,2,2 give codes 0, 10 and 11.
			nextCode[bits] = (value = (short)(value + bitLengthCounts[bits - 1] << 1));
		}
		for (code = 0; code <= maxCode; code++)
		{
			length = tree[code * 2 + 1];
			if (length != 0)
			{
				tree[code * 2] = (short)ReverseBits(nextCode[length]++, length);
			}
		}
	}

	/// <summary>
	/// Reverses the low length bits, with length at least 1: code 6 (110) with length 3 gives 3
	/// (011).
	/// </summary>
	internal static int ReverseBits(int code, int length)
	{
		int result = 0;
		do
		{
			result |= (code & 1);
			code = Utf8Helpers.ShiftRightUnsigned(code, 1);
			result <<= 1;
		}
		while (--length > 0);
		return Utf8Helpers.ShiftRightUnsigned(result, 1);
	}
}
