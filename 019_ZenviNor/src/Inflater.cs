/*
 * Decodes DEFLATE (RFC 1951) compressed data, read bit by bit through a CadBitReader over a
 * StreamContainer, into a caller-supplied byte list. Inflate and DecompressBlock read each 3-bit
 * block header and hand off to the stored, fixed-code or dynamic-code reader; each reader returns
 * the offset just past the bytes it wrote. The dynamic reader first builds canonical Huffman
 * decoders with BuildDecoder: codes of up to 8 bits go in a lookup table, and longer ones go in
 * small bit tries. The hasMoreBlocks flag is shared across calls; once a back-reference clears it,
 * decoding stops until Reset. Disposal hands the container back to the ImageCache.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions.Compressors;

internal sealed class Inflater : DisposableObject
{
	/// <summary>
	/// Kind of a decoded literal/length symbol: a byte to emit, a length/distance back-reference,
	/// or the end-of-block marker 256.
	/// </summary>
	private enum SymbolKind
	{
		Literal = 0,
		Reference = 1,
		End = 2
	}

	/// <summary>
	/// One slot of the direct lookup table for codes of at most 8 bits. A default slot has length
	/// 0, which never equals the bit count DecodeSymbol compares against, because that count starts
	/// at a nonzero code length.
	/// </summary>
	private struct HuffmanEntry
	{
		private int symbol;

		private int length;

		public int GetSymbol()
		{
			return symbol;
		}

		public void SetSymbol(int value)
		{
			symbol = value;
		}

		public int GetLength()
		{
			return length;
		}

		public void SetLength(int value)
		{
			length = value;
		}
	}

	/// <summary>
	/// Trie node covering the bits of a code beyond its first 8. Inner nodes hold two children
	/// indexed by bit value, and leaves hold the decoded symbol.
	/// </summary>
	private sealed class HuffmanNode
	{
		private int value;

		private bool isLeaf;

		private HuffmanNode[] children;

		private HuffmanNode()
		{
			children = new HuffmanNode[2];
		}

		public bool IsLeaf()
		{
			return isLeaf;
		}

		/// <summary>
		/// A leaf drops its children array, so GetChild must not be called on a leaf;
		/// DecodeFromTree stops as soon as it reaches one.
		/// </summary>
		private void SetLeaf(bool leaf)
		{
			isLeaf = leaf;
			if (leaf)
			{
				children = null;
			}
		}

		public int GetValue()
		{
			return value;
		}

		private void SetValue(int newValue)
		{
			value = newValue;
		}

		/// <summary>
		/// Creates the root through ref, so BuildDecoder can pass an empty trees slot. Walks the
		/// low length bits of code from the most significant one down; length must be at least 1
		/// because the do loop always runs once. Example: code 0b1011001110 with length 2 walks bit
		/// 1 then bit 0 and marks that node as a leaf.
		/// </summary>
		public static void Insert(ref HuffmanNode root, int code, int length, int symbol)
		{
			if (root == null)
			{
				root = new HuffmanNode();
			}
			HuffmanNode node = root;
			do
			{
				length--;
				int bit = code >> length & 1;
				HuffmanNode child = node.GetChild(bit);
				if (child == null)
				{
					child = new HuffmanNode();
					node.SetChild(bit, child);
				}
				node = child;
			}
			while (length > 0);
			node.SetValue(symbol);
			node.SetLeaf(true);
		}

		public HuffmanNode GetChild(int bit)
		{
			return children[bit];
		}

		private void SetChild(int bit, HuffmanNode child)
		{
			children[bit] = child;
		}
	}

	private sealed class HuffmanDecoder
	{
		private readonly int minLength;

		private readonly int maxLength;

		private readonly HuffmanEntry[] table;

		private readonly HuffmanNode[] trees;

		private readonly CadBitReader reader;

		public HuffmanDecoder(HuffmanEntry[] table, HuffmanNode[] trees, int minLength, int maxLength, CadBitReader reader)
		{
			this.table = table;
			this.trees = trees;
			// Clamped to 8 so that the first read never exceeds the 8-bit table index.
			this.minLength = Math.Min(minLength, 8);
			this.maxLength = maxLength;
			this.reader = reader;
		}

		/// <summary>
		/// Reads minLength bits, then grows the code one bit at a time. A table slot matches only
		/// when its stored length equals the number of bits consumed so far. If no slot matches
		/// within 8 bits, the 8-bit value picks the trie that decodes the remaining bits.
		/// </summary>
		public int DecodeSymbol()
		{
			int length = minLength;
			int code = reader.ReadBits(length);
			// Maps the bits just read, through the 256-entry table and a right shift by 8 -
			// length, to the code value used as table index; each later bit is appended at the low
			// end.
			code = BitReverseTable[code] >> 8 - length;
			for (; length < 8; length++)
			{
				if (table[code].GetLength() == length)
				{
					return table[code].GetSymbol();
				}
				int bit = reader.ReadBits(1);
				code = (code << 1) | bit;
			}
			if (table[code].GetLength() == length)
			{
				return table[code].GetSymbol();
			}
			return DecodeFromTree(trees[code]);
		}

		private int DecodeFromTree(HuffmanNode root)
		{
			HuffmanNode node = root;
			while (!node.IsLeaf())
			{
				int bit = reader.ReadBits(1);
				node = node.GetChild(bit);
			}
			return node.GetValue();
		}
	}

	private static readonly byte[] BitReverseTable;

	private static readonly int[] CodeLengthOrder;

	/// <summary>
	/// Indexed by length-symbol index (symbol - 257); base plus the extra bits read from the stream
	/// gives the copy length.
	/// </summary>
	private static readonly int[] LengthBase;

	private static readonly int[] LengthExtraBits;

	/// <summary>
	/// Indexed by distance code; base plus the extra bits read from the stream gives the copy
	/// distance.
	/// </summary>
	private static readonly int[] DistanceBase;

	private static readonly int[] DistanceExtraBits;

	private readonly CadBitReader reader;

	private StreamContainer container;

	/// <summary>
	/// Scratch buffer reused for the four LEN/NLEN bytes of each stored block.
	/// </summary>
	private readonly byte[] header;

	/// <summary>
	/// Cleared when a back-reference points before the start of the output; this ends both the
	/// block loop and Inflate. Only the constructor and Reset set it back to true.
	/// </summary>
	private bool hasMoreBlocks;

	public Inflater(StreamContainer container)
	{
		this.container = container;
		reader = new CadBitReader(container);
		header = new byte[4];
		hasMoreBlocks = true;
	}

	public bool HasMoreBlocks()
	{
		return hasMoreBlocks;
	}

	/// <summary>
	/// Required before decoding again once hasMoreBlocks has been cleared; also resets the reader's
	/// bit state.
	/// </summary>
	public void Reset()
	{
		hasMoreBlocks = true;
		reader.ResetBitState();
	}

	/// <summary>
	/// Decodes blocks until a header has its low bit (the final-block flag) set or hasMoreBlocks is
	/// cleared. Returns the offset just past the last byte written.
	/// </summary>
	public int Inflate(IList<byte> output, int offset, int count)
	{
		int blockHeader;
		do
		{
			blockHeader = reader.ReadBits(3);
			// Bits 1–2 of the header give the block type; type 3 reaches the default case and
			// throws.
			switch ((blockHeader & 7) >> 1)
			{
			case 0:
				offset = ReadStoredBlock(output, offset);
				break;
			case 1:
				offset = ReadFixedBlock(output, offset);
				break;
			case 2:
				offset = ReadDynamicBlock(output, offset);
				break;
			default:
				throw new ArgumentException(ResourceStrings2.GetString(-923323272));
			}
		}
		while ((blockHeader & 1) != 1 && hasMoreBlocks);
		return offset;
	}

	/// <summary>
	/// Decodes exactly one block and returns its raw 3-bit header, so the caller can test bit 0 to
	/// learn whether that block was the final one.
	/// </summary>
	public int DecompressBlock(byte[] output, ref int offset)
	{
		int blockHeader = reader.ReadBits(3);
		switch ((blockHeader & 7) >> 1)
		{
		case 0:
			offset = ReadStoredBlock(output, offset);
			break;
		case 1:
			offset = ReadFixedBlock(output, offset);
			break;
		case 2:
			offset = ReadDynamicBlock(output, offset);
			break;
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923323272));
		}
		return blockHeader;
	}

	protected override void ReleaseManagedResources()
	{
		((ImageCache)ImageCache.GetInstance()).ReleaseContainer(container);
		container = null;
		base.ReleaseManagedResources();
	}

	/// <summary>
	/// Symbols 286 and 287 are literal/length codes that DEFLATE reserves.
	/// </summary>
	private static void CheckSymbol(int symbol)
	{
		if (symbol == 286 || symbol == 287)
		{
			throw new DeflateCompressorException(ResourceStrings2.GetString(-923323360) + symbol.ToString());
		}
	}

	/// <summary>
	/// Distance codes 30 and 31 are reserved in DEFLATE.
	/// </summary>
	private static void CheckDistanceCode(int code)
	{
		if (code == 30 || code == 31)
		{
			throw new DeflateCompressorException(ResourceStrings2.GetString(-923323360) + code.ToString());
		}
	}

	private static void CheckCapacity(IList<byte> output, int offset, int count)
	{
		// Tested as count > Count - offset rather than offset + count > Count, so the sum cannot
		// overflow. Example: Count 10, offset 8, count 3 throws because 3 > 2.
		if (offset < 0 || count < 0 || count > output.Count - offset)
		{
			throw new DeflateCompressorException("Decompressed data exceeds the output buffer.");
		}
	}

	/// <summary>
	/// LEN and NLEN are little-endian 16-bit values, and NLEN must be the one's complement of LEN;
	/// for example, LEN 5 requires NLEN 0xFFFA. Then LEN bytes are copied unchanged.
	/// </summary>
	private int ReadStoredBlock(IList<byte> output, int offset)
	{
		reader.ReadBytes(header, 0, 4);
		int length = header[0] | (header[1] << 8);
		int complement = header[2] | (header[3] << 8);
		if (length != (~complement & 0xFFFF))
		{
			throw new DeflateCompressorException(ResourceStrings2.GetString(-923323333));
		}
		CheckCapacity(output, offset, length);
		reader.ReadBytes(output, offset, length);
		offset += length;
		return offset;
	}

	/// <summary>
	/// Decodes the fixed DEFLATE code by width. 7-bit values 0–23 are symbols 256–279. 8-bit values
	/// 48–191 are literals 0–143, and 192–199 are symbols 280–287. 9-bit values 400–511 are
	/// literals 144–255.
	/// </summary>
	private int ReadFixedBlock(IList<byte> output, int offset)
	{
		CadBitReader bitReader = reader;
		while (true)
		{
			int code = bitReader.ReadBits(7);
			code = BitReverseTable[code] >> 1;
			SymbolKind kind;
			if (code == 0)
			{
				kind = SymbolKind.End;
			}
			else if (1 <= code && code <= 23)
			{
				kind = SymbolKind.Reference;
				// Turns 1..23 into length indexes 0..22, which are symbols 257–279.
				code--;
			}
			else
			{
				code = (code << 1) | bitReader.ReadBits(1);
				if (48 <= code && code <= 191)
				{
					kind = SymbolKind.Literal;
					code -= 48;
				}
				else if (192 <= code && code <= 199)
				{
					kind = SymbolKind.Reference;
					// Subtracting 169 maps 192–199 to length indexes 23–30; for example, 192
					// becomes index 23, symbol 280.
					code -= 169;
				}
				else
				{
					code = (code << 1) | bitReader.ReadBits(1);
					if (400 <= code && code <= 511)
					{
						kind = SymbolKind.Literal;
						// Subtracting 256 maps 400–511 to literals 144–255; for example, 400
						// becomes 144.
						code -= 256;
					}
					else
					{
						throw new DeflateCompressorException(ResourceStrings2.GetString(-923322881) + code.ToString());
					}
				}
			}
			switch (kind)
			{
			case SymbolKind.Literal:
				CheckSymbol(code);
				CheckCapacity(output, offset, 1);
				output[offset] = (byte)code;
				offset++;
				break;
			case SymbolKind.Reference:
			{
				int lengthIndex = code;
				int extraBits = LengthExtraBits[lengthIndex];
				int extra = ((extraBits > 0) ? bitReader.ReadBits(extraBits) : 0);
				int length = LengthBase[lengthIndex] + extra;
				CheckSymbol(length);
				// Fixed distance codes are 5 bits wide, so the table value is shifted right by 3.
				int distanceCode = bitReader.ReadBits(5);
				distanceCode = BitReverseTable[distanceCode] >> 3;
				CheckDistanceCode(distanceCode);
				extraBits = DistanceExtraBits[distanceCode];
				extra = ((extraBits > 0) ? bitReader.ReadBits(extraBits) : 0);
				int distance = DistanceBase[distanceCode] + extra;
				int source = offset - distance;
				int overlap = length - distance;
				// A distance reaching before output position 0 stops decoding instead of copying.
				if (source <= -1)
				{
					hasMoreBlocks = false;
					break;
				}
				if (overlap <= 0)
				{
					CheckCapacity(output, offset, length);
					MemoryUtility.CopyList(output, source, output, offset, length);
					offset += length;
					break;
				}
				// Here length exceeds distance, so the distance-wide window starting at source is
				// copied again and again. Example: offset 10, distance 2, length 5 copies 2, then
				// 2, then 1 byte, ending at offset 15.
				int chunk = distance;
				while (length > 0)
				{
					length -= chunk;
					if (length < 0)
					{
						chunk -= -length;
					}
					CheckCapacity(output, offset, chunk);
					MemoryUtility.CopyList(output, source, output, offset, chunk);
					offset += chunk;
				}
				break;
			}
			case SymbolKind.End:
				break;
			default:
				throw new DeflateCompressorException(ResourceStrings2.GetString(-923322936) + kind.ToString());
			}
			if (kind == SymbolKind.End || !hasMoreBlocks)
			{
				break;
			}
		}
		return offset;
	}

	/// <summary>
	/// Reads the header counts: HLIT + 257 literal/length lengths, HDIST + 1 distance lengths and
	/// HCLEN + 4 code-length lengths. The code-length decoder then reads both of the other tables.
	/// </summary>
	private int ReadDynamicBlock(IList<byte> output, int offset)
	{
		int literalCount = reader.ReadBits(5) + 257;
		int distanceCount = reader.ReadBits(5) + 1;
		int codeLengthCount = reader.ReadBits(4) + 4;
		HuffmanDecoder codeLengthDecoder = ReadCodeLengthDecoder(codeLengthCount);
		HuffmanDecoder literalDecoder = ReadCodeLengths(codeLengthDecoder, literalCount);
		HuffmanDecoder distanceDecoder = ReadCodeLengths(codeLengthDecoder, distanceCount);
		return DecodeBlock(output, offset, literalDecoder, distanceDecoder, literalCount);
	}

	/// <summary>
	/// Handles back-references the same way as ReadFixedBlock, but takes symbols from the dynamic
	/// decoders. Reference symbols are accepted only up to literalCount.
	/// </summary>
	private int DecodeBlock(IList<byte> output, int offset, HuffmanDecoder literalDecoder, HuffmanDecoder distanceDecoder, int literalCount)
	{
		CadBitReader bitReader = reader;
		while (true)
		{
			int symbol = literalDecoder.DecodeSymbol();
			SymbolKind kind;
			if (symbol == 256)
			{
				kind = SymbolKind.End;
			}
			else if (0 <= symbol && symbol <= 255)
			{
				kind = SymbolKind.Literal;
			}
			else if (257 <= symbol && symbol <= literalCount)
			{
				kind = SymbolKind.Reference;
			}
			else
			{
				throw new DeflateCompressorException(ResourceStrings2.GetString(-923322881) + symbol.ToString());
			}
			switch (kind)
			{
			case SymbolKind.Literal:
				CheckSymbol(symbol);
				CheckCapacity(output, offset, 1);
				output[offset] = (byte)symbol;
				offset++;
				break;
			case SymbolKind.Reference:
			{
				int lengthIndex = symbol - 257;
				int extraBits = LengthExtraBits[lengthIndex];
				int extra = ((extraBits > 0) ? bitReader.ReadBits(extraBits) : 0);
				int length = LengthBase[lengthIndex] + extra;
				CheckSymbol(length);
				int distanceCode = distanceDecoder.DecodeSymbol();
				CheckDistanceCode(distanceCode);
				extraBits = DistanceExtraBits[distanceCode];
				extra = ((extraBits > 0) ? bitReader.ReadBits(extraBits) : 0);
				int distance = DistanceBase[distanceCode] + extra;
				long source = offset - distance;
				int overlap = length - distance;
				if (source <= -1L)
				{
					hasMoreBlocks = false;
					break;
				}
				if (overlap <= 0)
				{
					CheckCapacity(output, offset, length);
					MemoryUtility.CopyList(output, source, output, offset, length);
					offset += length;
					break;
				}
				int chunk = distance;
				while (length > 0)
				{
					length -= chunk;
					if (length < 0)
					{
						chunk -= -length;
					}
					CheckCapacity(output, offset, chunk);
					MemoryUtility.CopyList(output, source, output, offset, chunk);
					offset += chunk;
				}
				break;
			}
			case SymbolKind.End:
				break;
			default:
				throw new DeflateCompressorException(ResourceStrings2.GetString(-923322936) + kind.ToString());
			}
			if (kind == SymbolKind.End || !hasMoreBlocks)
			{
				break;
			}
		}
		return offset;
	}

	/// <summary>
	/// Reads count 3-bit lengths in stream order. Array.Sort uses the copied CodeLengthOrder values
	/// as keys and moves each length along with its key, so when the keys are a permutation of
	/// 0..n-1 the lengths end up indexed by code-length symbol. Entries that were never read stay
	/// zero. BlockCopy counts bytes, hence the factor of 4 per int.
	/// </summary>
	private HuffmanDecoder ReadCodeLengthDecoder(int count)
	{
		int[] lengths = new int[CodeLengthOrder.Length];
		for (int i = 0; i < count; i++)
		{
			lengths[i] = reader.ReadBits(3);
		}
		int[] order = new int[CodeLengthOrder.Length];
		Buffer.BlockCopy(CodeLengthOrder, 0, order, 0, CodeLengthOrder.Length * 4);
		Array.Sort(order, lengths);
		return BuildDecoder(lengths);
	}

	/// <summary>
	/// Expands the run-length coded lengths into count entries. The array starts zeroed, so zero
	/// runs only advance index.
	/// </summary>
	private HuffmanDecoder ReadCodeLengths(HuffmanDecoder codeLengthDecoder, int count)
	{
		int[] lengths = new int[count];
		CadBitReader bitReader = reader;
		int index = 0;
		while (index < count)
		{
			int symbol = codeLengthDecoder.DecodeSymbol();
			switch (symbol)
			{
			case 0:
				index++;
				break;
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
				lengths[index] = symbol;
				index++;
				break;
			case 16:
			{
				// Symbol 16 repeats the previous length 3–6 times, using 2 extra bits.
				int repeat = bitReader.ReadBits(2);
				repeat += 3;
				int previous = lengths[index - 1];
				if (previous != 0)
				{
					for (int i = 0; i < repeat; i++)
					{
						lengths[index] = previous;
						index++;
					}
				}
				else
				{
					// When the previous length is zero, those entries are already zero.
					index += repeat;
				}
				break;
			}
			case 17:
			{
				// Symbol 17 skips 3–10 zeros (3 extra bits), and symbol 18 skips 11–138 zeros (7
				// extra bits).
				int zeros = bitReader.ReadBits(3);
				index += 3 + zeros;
				break;
			}
			case 18:
			{
				int zeros = bitReader.ReadBits(7);
				index += 11 + zeros;
				break;
			}
			default:
				throw new DeflateCompressorException(ResourceStrings2.GetString(-923322961) + symbol.ToString());
			}
		}
		return BuildDecoder(lengths);
	}

	/// <summary>
	/// Assigns canonical Huffman codes: codes of one length are consecutive in symbol order and
	/// start after all shorter codes. Example: lengths {2,1,3,3} give symbol 1 code 0, symbol 0
	/// code 10, and symbols 2 and 3 codes 110 and 111.
	/// </summary>
	private HuffmanDecoder BuildDecoder(int[] lengths)
	{
		int count = lengths.Length;
		int minLength = int.MaxValue;
		int maxLength = 0;
		// Sized at least 16 so that any length from 1 to 15 fits as an index, even for short
		// inputs.
		int[] lengthCounts = new int[Math.Max(count, 16)];
		for (int i = 0; i < count; i++)
		{
			int length = lengths[i];
			if (length != 0)
			{
				if (length > maxLength)
				{
					maxLength = length;
				}
				if (length < minLength)
				{
					minLength = length;
				}
				lengthCounts[length]++;
			}
		}
		int[] nextCodes = new int[maxLength + 1];
		int code = 0;
		lengthCounts[0] = 0;
		for (int j = 1; j <= maxLength; j++)
		{
			code = (code + lengthCounts[j - 1]) << 1;
			nextCodes[j] = code;
		}
		HuffmanEntry[] table = null;
		HuffmanNode[] trees = null;
		// The table exists only when some code has at most 8 bits, and the tries only when some
		// code is longer than 8.
		if (minLength <= 8)
		{
			table = new HuffmanEntry[256];
		}
		if (maxLength > 8)
		{
			trees = new HuffmanNode[256];
		}
		for (int k = 0; k < count; k++)
		{
			int length = lengths[k];
			if (length == 0)
			{
				continue;
			}
			int symbolCode = nextCodes[length];
			if (length <= 8)
			{
				if (table != null)
				{
					table[symbolCode].SetLength(length);
					table[symbolCode].SetSymbol(k);
				}
			}
			else
			{
				// The top 8 bits of a longer code select its trie, and the remaining bits go into
				// it. Example: a 10-bit code 0b1011001110 uses prefix 0b10110011 with tail 10.
				int treeLength = length - 8;
				int prefix = symbolCode >> treeLength;
				HuffmanNode.Insert(ref trees[prefix], symbolCode, treeLength, k);
			}
			nextCodes[length]++;
		}
		return new HuffmanDecoder(table, trees, minLength, maxLength, reader);
	}
}
