/*
 * Compresses a compact trie into a bit stream. The constructor counts symbol frequencies, builds a
 * Huffman tree and then derives each symbol's bit code; that order is fixed because the codes are
 * read from the tree. WriteToBuffer then emits a header, the serialized tree and the trie entries
 * with Huffman-coded symbols, and Write encodes in one step and copies only the used bytes to a
 * stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Encodes a compact trie with Huffman codes built from its symbol frequencies.
/// </summary>
internal sealed class HuffmanEncoder
	{
	private readonly CompactTrie trie;
	private HuffmanNode2 root;
	private Dictionary<int, byte[]> codes;
	
	private byte[] data;

	private BitWriter writer = new BitWriter (1000000 * 2);

	#region Defaults

	/// <summary>
	/// Creates a new encoder for the given trie.
	/// </summary>
	internal HuffmanEncoder(CompactTrie layout)
		{
		trie = layout;

		BuildTree ();
		BuildCodes ();
		}
	#endregion

	#region Compiled layout
	/// <summary>
	/// Gets the encoded buffer.
	/// </summary>
	internal byte[] GetBytes()
		{
		return writer.GetBuffer ();
		}
	#endregion

	#region Supportive functions

	internal static void Write(CompactTrie layout, Stream stream)
		{
		var comp = new HuffmanEncoder (layout);
		var length = comp.WriteToBuffer ();
		stream.Write (comp.writer.GetBuffer (), 0, length);
		}

	/// <summary>
	/// Builds the encoded content.
	/// </summary>
	/// <returns>The content length.</returns>
	internal int WriteToBuffer()
		{
		// The header is four 32-bit values: the constant 4, then the trie's word count, total
		// length and node count.
		writer.WriteInt32 (4);
		writer.WriteInt32 (trie.GetWordCount ());
		writer.WriteInt32 (trie.GetTotalLength ());
		writer.WriteInt32 (trie.GetNodeCount ());

		root.WriteTo (writer);

		writer.AlignToByte ();
		data = trie.GetData ();
		writer.EnsureCapacity ();

		int count = trie.GetByteSize ();
		writer.WriteInt32 (count);
		WriteEntry (trie.GetRootOffset (), writer);

		writer.AlignToByte ();
		return writer.GetBytePosition ();
		}

	/// <summary>
	/// Builds the Huffman tree from the symbol frequencies.
	/// </summary>
	private void BuildTree()
		{
		var characterHits = FrequencyTableBuilder.BuildFrequencyTable (trie);
		var coveredSum = 0;
		var count = characterHits.Length;

		for (var i = 0; i < count; i++)
			if (characterHits [i] > 0)
				coveredSum++;

		if (coveredSum == 0)
			{
			root = new HuffmanNode2 (0, 0);
			return;
			}

		var segments = new HuffmanNode2[coveredSum];
		var nextSegment = -1;

		for (var i = 0; i < count; i++)
			{
			var occurences = characterHits [i];
			if (occurences > 0)
				segments [++nextSegment] = new HuffmanNode2 (i, occurences);
			}

		// The merge loop below treats the first entries as the lowest frequencies, so it relies on
		// this order.
		Array.Sort (segments);

		var last = count = segments.Length - 1;
		var i1 = 0;

		// Each pass merges the two lowest nodes, then slides later nodes of smaller frequency down
		// one slot so the merged node lands in order; nodes of equal frequency stay ahead of it.
		// For frequencies 1, 2, 3, the first pass gives [1, 3m, 3], and the second merges 3m and 3
		// into 6 at the last slot, which becomes the root.
		while (i1 < last)
			{
			var left = segments [i1++];
			var right = segments [i1];
			var result = new HuffmanNode2 (left, right);
			var value = result.Frequency;

			var i = i1;
			for (; i < last; i++)
				{
				var next = segments [i + 1];

				if (next.Frequency >= value)
					break;

				segments [i] = next;
				}

			segments [i] = result;
			}

		root = segments [i1];
		}

	/// <summary>
	/// Builds the code of each symbol from the tree.
	/// </summary>
	private void BuildCodes()
		{
		codes = new Dictionary<int, byte[]> (256);

		// A lone leaf root gets the one-bit code 1, since a root with no edges would otherwise
		// leave the symbol with an empty code.
		if (root.Symbol >= 0)
			{
			var one = new byte[] { 1 };
			this.codes.Add (root.Symbol, one);
			return;
			}

		var empty = new byte[0];
		AddCodes (root.Left, 0, codes, empty);
		AddCodes (root.Right, 1, codes, empty);
		}

	private static void AddCodes(HuffmanNode2 node, byte value, Dictionary<int, byte[]> dict, byte[] chain)
		{
		// Each code is a fresh copy of the parent chain plus one bit, so siblings never share an
		// array and a code's length equals the leaf's depth.
		var result = new byte[chain.Length + 1];

		for (int i = 0; i < chain.Length; i++)
			{
			result [i] = chain [i];
			continue;
			}

		result [chain.Length] = value;

		if (node.Symbol >= 0)
			{
			dict.Add (node.Symbol, result);
			}
		else
			{
			AddCodes (node.Left, 0, dict, result);
			AddCodes (node.Right, 1, dict, result);
			}
		}

	private void WriteEntry(int idx, BitWriter stream)
		{
		var bidx = idx;

		// Read number of characters
		var charsCount = this.data [bidx] | this.data [bidx + 1] << 8;

		bidx += 2;
		// An entry starts with a little-endian 16-bit count followed by six-byte records. This
		// pass reads the first 16-bit field of each record and emits it as a symbol.
		var bidx2 = bidx;

		// Loop through each character
		for (var i = 0; i < charsCount; i++)
			{
			var codePoint = (char)(this.data [bidx2] | this.data [bidx2 + 1] << 8);
			bidx2 += 6;

			this.WriteSymbol (codePoint, stream);
			}

		this.WriteSymbol (1, stream);

		for (var i = 0; i < charsCount; i++)
			{
			// Character Type
			var characterType = (ushort)(this.data [bidx] | this.data [bidx + 1] << 8);
			bidx += 2;

			if (characterType == 0)
				{
				var entryValue = this.data [bidx] | this.data [bidx + 1] << 8 | this.data [bidx + 2] << 16 | this.data [bidx + 3] << 24;
				bidx += 4;

				// An unaligned 32-bit write can straddle five bytes, so room for five is ensured
				// first.
				stream.EnsureCapacityFor (5);

				stream.WriteUnaligned32 (entryValue);
				continue;
				}

			// Offset
			var offset = this.data [bidx] | this.data [bidx + 1] << 8 | this.data [bidx + 2] << 16 | this.data [bidx + 3] << 24;
			bidx += 4;

			// A non-zero field makes the 32-bit value an offset to a child entry, which is written
			// depth-first at this point in the stream.
			this.WriteEntry (offset, stream);
			continue;
			}
		}

	private void WriteSymbol(int characterCode, BitWriter stream)
		{
		// The Dictionary indexer throws KeyNotFoundException for a symbol that had no frequency
		// and therefore no code.
		var chain = this.codes [characterCode];

		// Write character
		stream.WriteBitArray (chain);
		}
	#endregion
	}
