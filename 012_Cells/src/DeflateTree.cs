/*
 * Builds a Huffman code for one alphabet from symbol frequencies in TreeNodes, where symbol i uses
 * two slots: tree[2i] holds its frequency and later its code, and tree[2i+1] holds its parent node
 * and later its bit length. BuildTree merges the two rarest nodes through the heap in the
 * HuffmanState until one root remains. GenerateBitLengths turns parent links into lengths capped
 * at the descriptor's maximum, and GenerateCodes assigns canonical codes stored bit-reversed. Cost
 * totals in the state follow every length change.
 */
using System;

/// <summary>
///   Huffman compressor.</summary>
/// <remarks>  Huffman compressor.  </remarks>
internal sealed class DeflateTree
{
	internal static readonly int[] ExtraLengthBits;

	internal static readonly int[] ExtraDistanceBits;

	internal static readonly int[] BitLengthOrder;

	internal static readonly byte[] DistanceCodes;

	internal static readonly byte[] DistanceCodeLookup;

	internal static readonly byte[] LengthCodeLookup;

	internal static readonly int[] BaseLengthValues;

	internal static readonly int[] BaseDistanceValues;

	internal short[] TreeNodes;

	internal int MaxLeafCode;

	internal LookupTable2 Descriptor;

	/// <param name="dist">The dist.</param>
	internal static int GetDistanceCode(int dist)
	{
		// Short distances index the table directly; from 256 up the distance is divided by 128 and
		// offset by 256, so 1000 reads entry 256 + 7 = 263.
		if (dist >= 256)
		{
			return DistanceCodeLookup[256 + (dist >> 7)];
		}
		return DistanceCodeLookup[dist];
	}

	/// <param name="s">The s.</param>
	internal void GenerateBitLengths(HuffmanState s)
	{
		short[] tree = TreeNodes;
		short[] staticTree = Descriptor.shorts;
		int[] extraBits = Descriptor.ints;
		int extraBase = Descriptor.first;
		int maxLength = Descriptor.third;
		int overflow = 0;
		for (int i = 0; i <= 15; i++)
		{
			s.ode[i] = 0;
		}
		// The root is stored at s.odh; setting its parent slot to 0 lets its children read length
		// 0 and take length 1.
		tree[s.odf[s.odh] * 2 + 1] = 0;
		int heapIndex;
		for (heapIndex = s.odh + 1; heapIndex < 573; heapIndex++)
		{
			int node = s.odf[heapIndex];
			// Entries above s.odh are in the order they left the heap, root first, so a parent's
			// length is written before any child adds one to it.
			int bits = tree[tree[node * 2 + 1] * 2 + 1] + 1;
			if (bits > maxLength)
			{
				bits = maxLength;
				overflow++;
			}
			tree[node * 2 + 1] = (short)bits;
			if (node <= MaxLeafCode)
			{
				s.ode[bits]++;
				int extra = 0;
				if (node >= extraBase)
				{
					extra = extraBits[node - extraBase];
				}
				short frequency = tree[node * 2];
				s.odn += frequency * (bits + extra);
				if (staticTree != null)
				{
					s.odo += frequency * (staticTree[node * 2 + 1] + extra);
				}
			}
		}
		if (overflow == 0)
		{
			return;
		}
		// Each pass splits one leaf at the deepest length below the cap into two leaves one level
		// lower and drops one from the cap, which keeps the code complete and lowers overflow by
		// two.
		do
		{
			int bits = maxLength - 1;
			while (s.ode[bits] == 0)
			{
				bits--;
			}
			s.ode[bits]--;
			s.ode[bits + 1] += 2;
			s.ode[maxLength]--;
			overflow -= 2;
		}
		while (overflow > 0);
		// Lengths are then handed out again by count, longest first, to heap entries from the
		// low-frequency end, and the cost total is corrected by frequency times the change.
		for (int bits = maxLength; bits != 0; bits--)
		{
			int remaining = s.ode[bits];
			while (remaining != 0)
			{
				int leaf = s.odf[--heapIndex];
				if (leaf <= MaxLeafCode)
				{
					if (tree[leaf * 2 + 1] != bits)
					{
						s.odn += (int)(((long)bits - (long)tree[leaf * 2 + 1]) * tree[leaf * 2]);
						tree[leaf * 2 + 1] = (short)bits;
					}
					remaining--;
				}
			}
		}
	}

	/// <param name="s">The s.</param>
	internal void BuildTree(HuffmanState s)
	{
		short[] tree = TreeNodes;
		short[] staticTree = Descriptor.shorts;
		int elements = Descriptor.second;
		int maxCode = -1;
		s.odg = 0;
		s.odh = 573;
		for (int i = 0; i < elements; i++)
		{
			if (tree[i * 2] != 0)
			{
				s.odf[++s.odg] = (maxCode = i);
				s.odi[i] = 0;
			}
			else
			{
				tree[i * 2 + 1] = 0;
			}
		}
		// At least two symbols must get codes, so each forced symbol takes frequency 1 and the
		// cost totals are reduced for it.
		while (s.odg < 2)
		{
			int node = (maxCode < 2) ? (++maxCode) : 0;
			s.odf[++s.odg] = node;
			tree[node * 2] = 1;
			s.odi[node] = 0;
			s.odn--;
			if (staticTree != null)
			{
				s.odo -= staticTree[node * 2 + 1];
			}
		}
		MaxLeafCode = maxCode;
		for (int k = s.odg / 2; k >= 1; k--)
		{
			s.odt(tree, k);
		}
		int next = elements;
		// The two smallest nodes are recorded above s.odh and replaced by a new node, numbered
		// from elements upward, whose frequency is their sum and whose depth is one more.
		do
		{
			int first = s.odf[1];
			s.odf[1] = s.odf[s.odg--];
			s.odt(tree, 1);
			int second = s.odf[1];
			s.odf[--s.odh] = first;
			s.odf[--s.odh] = second;
			tree[next * 2] = (short)(tree[first * 2] + tree[second * 2]);
			s.odi[next] = (byte)(Math.Max(s.odi[first], s.odi[second]) + 1);
			tree[first * 2 + 1] = (tree[second * 2 + 1] = (short)next);
			s.odf[1] = next++;
			s.odt(tree, 1);
		}
		while (s.odg >= 2);
		s.odf[--s.odh] = s.odf[1];
		GenerateBitLengths(s);
		GenerateCodes(tree, maxCode, s.ode);
	}

	/// <param name="arrayShort">The array.</param>
	/// <param name="i1">The i1.</param>
	/// <param name="asByte">The as.</param>
	internal static void GenerateCodes(short[] arrayShort, int i1, short[] asByte)
	{
		short[] nextCode = new short[16];
		short code = 0;
		for (int i = 1; i <= 15; i++)
		{
			// With one symbol of length 1 and two of length 2, the first codes are 0 and (0+1)<<1
			// = 2, giving 0, then 10 and 11.
			nextCode[i] = (code = (short)((code + asByte[i - 1]) << 1));
		}
		for (int j = 0; j <= i1; j++)
		{
			int length = arrayShort[j * 2 + 1];
			if (length != 0)
			{
				arrayShort[j * 2] = (short)ReverseBits(nextCode[length]++, length);
			}
		}
	}

	/// <param name="code">The code.</param>
	/// <param name="len">The len.</param>
	internal static int ReverseBits(int code, int len)
	{
		// For code 6 (110) and length 3 the loop leaves 0110 and the final shift returns 011,
		// which is 3.
		int result = 0;
		do
		{
			result |= code & 1;
			code >>= 1;
			result <<= 1;
		}
		while (--len > 0);
		return result >> 1;
	}
}
