/*
 * Decodes DEFLATE blocks as a resumable state machine. Process pulls input bytes into a bit buffer
 * and decodes stored, fixed-Huffman or dynamic-Huffman block headers and tables. It writes the
 * output into a circular window and hands compressed data to InflateCodes, which works on this
 * object's fields. A call ends when input runs out, output space fills, the stream ends or an
 * error occurs. Before returning, the cached locals are written back to the fields and
 * InflateFlush copies the pending window bytes out, so the next call resumes in the same state.
 * Reset returns the machine to state 0, and SetDictionary preloads history.
 */
using System;

internal sealed class Inflater3
{
	/// <summary>
	/// Decoder state: 0 block header, 1 stored lengths, 2 stored copy, 3 table counts, 4
	/// code-length lengths, 5 literal and distance lengths, 6 Huffman data, 7 final flush, 8 done,
	/// 9 failed. Process returns -2 for any other value.
	/// </summary>
	internal int state;

	/// <summary>
	/// Bytes still to copy from the current stored block.
	/// </summary>
	internal int storedRemaining;

	/// <summary>
	/// The 14 header bits of a dynamic block: the low 5 bits are the literal count minus 257, the
	/// next 5 the distance count minus 1, and the top 4 the code-length count minus 4.
	/// </summary>
	internal int tableInfo;

	/// <summary>
	/// Next slot of bitLengths to fill in states 4 and 5.
	/// </summary>
	internal int index;

	/// <summary>
	/// Code lengths collected for the current dynamic block. The array is reused across blocks when
	/// it is large enough and set to null after a data error.
	/// </summary>
	internal int[] bitLengths;

	/// <summary>
	/// 1 when the current block header set the final-block flag.
	/// </summary>
	internal int lastBlock;

	internal InflateStream stream;

	/// <summary>
	/// Number of valid low-order bits in bitBuffer. Bits are consumed from the least significant
	/// end.
	/// </summary>
	internal int bitCount;

	internal int bitBuffer;

	/// <summary>
	/// Entries are int triples: index*3+1 holds a code's bit length and index*3+2 its value.
	/// </summary>
	internal int[] huffmanTable;

	/// <summary>
	/// Circular output window. Bytes from readPos up to windowEnd, wrapping at windowSize, are
	/// decoded but not yet handed to the output.
	/// </summary>
	internal byte[] window;

	internal int windowSize;

	internal int readPos;

	internal int windowEnd;

	internal object checksumSource;

	internal long checksum;

	/// <summary>
	/// One-element arrays used as out parameters. bitLengthBits carries the lookup width for the
	/// code-length tree (7 is requested before building), and bitLengthTree its base index in
	/// huffmanTable, read back after BuildBitLengthTree.
	/// </summary>
	internal int[] bitLengthBits = new int[1];

	internal int[] bitLengthTree = new int[1];

	internal InflateCodes huffmanDecoder = new InflateCodes();

	internal InflateTree treeBuilder = new InflateTree();

	/// <summary>
	/// InflateMask[n] keeps the low n bits, e.g. InflateMask[3] = 7.
	/// </summary>
	private static readonly int[] InflateMask = new int[17]
	{
		0, 1, 3, 7, 15, 31, 63, 127, 255, 511,
		1023, 2047, 4095, 8191, 16383, 32767, 65535
	};

	/// <summary>
	/// DEFLATE's fixed order in which the 19 code-length code lengths appear in a dynamic block
	/// header.
	/// </summary>
	internal static readonly int[] BorderOrder = new int[19]
	{
		16, 17, 18, 0, 8, 7, 9, 6, 10, 5,
		11, 4, 12, 3, 13, 2, 14, 1, 15
	};

	internal Inflater3(InflateStream stream, object checksumSource, int windowSize)
	{
		this.stream = stream;
		// 4320 ints hold 1440 table triples shared by the trees built for each block.
		huffmanTable = new int[4320];
		window = new byte[windowSize];
		this.windowSize = windowSize;
		this.checksumSource = checksumSource;
		state = 0;
		Reset(null);
	}

	/// <summary>
	/// Copies out the checksum gathered so far when an array is given. It then clears the bit
	/// buffer, window positions and state, and restarts the Adler-32 value from its no-data result
	/// when a checksum source is set.
	/// </summary>
	internal void Reset(long[] checksumOut)
	{
		if (checksumOut != null)
		{
			checksumOut[0] = checksum;
		}
		state = 0;
		bitCount = 0;
		bitBuffer = 0;
		readPos = (windowEnd = 0);
		if (checksumSource != null)
		{
			stream.Checksum = (checksum = Adler32.UpdateChecksum(0L, null, 0, 0));
		}
	}

	internal int Process(int r)
	{
		// Stream positions, bit buffer and window end are copied into locals. Every exit below
		// writes them back, because the next call and InflateCodes.Process work from the fields.
		int inputIndex = stream.GetNextInIndex();
		int availableIn = stream.GetAvailIn();
		int buffer = bitBuffer;
		int bufferBits = bitCount;
		int writePos = windowEnd;
		// Contiguous writable bytes. When the writer is behind the reader, space runs up to one
		// byte before readPos, so a full window differs from an empty one; otherwise it runs to
		// the window end. Example: size 32768, readPos 100, writePos 40 gives 59.
		int freeSpace = ((writePos < readPos) ? (readPos - writePos - 1) : (windowSize - writePos));
		while (true)
		{
			switch (state)
			{
			case 0:
			{
				while (bufferBits < 3)
				{
					// Reading any byte sets r to 0. If input runs out first, the caller's r is
					// returned unchanged.
					if (availableIn != 0)
					{
						r = 0;
					}
					else
					{
						bitBuffer = buffer;
						bitCount = bufferBits;
						stream.SetAvailIn(availableIn);
						// Total input grows by the bytes consumed since this call began.
						stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
						stream.SetNextInIndex(inputIndex);
						windowEnd = writePos;
						return InflateFlush(r);
					}
					availableIn--;
					buffer |= (stream.GetNextIn()[inputIndex++] & 0xFF) << bufferBits;
					bufferBits += 8;
				}
				// Three header bits: bit 0 is the final-block flag and bits 1-2 the block type (0
				// stored, 1 fixed Huffman, 2 dynamic, 3 invalid).
				int blockType = buffer & 7;
				lastBlock = blockType & 1;
				switch (BitUtil.ShiftRight(blockType, 1))
				{
				case 0:
					buffer = BitUtil.ShiftRight(buffer, 3);
					bufferBits -= 3;
					// Stored data starts on a byte boundary, so the leftover bits of the partial
					// byte are dropped. Example: 13 bits left after the header, 13 & 7 = 5 are
					// dropped and 8 remain.
					blockType = bufferBits & 7;
					buffer = BitUtil.ShiftRight(buffer, blockType);
					bufferBits -= blockType;
					state = 1;
					break;
				case 1:
				{
					int[] literalBits = new int[1];
					int[] distanceBits = new int[1];
					int[][] literalTable = new int[1][];
					int[][] distanceTable = new int[1][];
					// Fixed blocks use the predefined tables, so decoding goes straight to state
					// 6.
					InflateTree.GetFixedTables(literalBits, distanceBits, literalTable, distanceTable, stream);
					huffmanDecoder.Init(literalBits[0], distanceBits[0], literalTable[0], 0, distanceTable[0], 0);
					buffer = BitUtil.ShiftRight(buffer, 3);
					bufferBits -= 3;
					state = 6;
					break;
				}
				case 2:
					buffer = BitUtil.ShiftRight(buffer, 3);
					bufferBits -= 3;
					state = 3;
					break;
				case 3:
					buffer = BitUtil.ShiftRight(buffer, 3);
					bufferBits -= 3;
					state = 9;
					stream.SetMessage(StringTable2.Lookup(-2076454256));
					r = -3;
					bitBuffer = buffer;
					bitCount = bufferBits;
					stream.SetAvailIn(availableIn);
					stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
					stream.SetNextInIndex(inputIndex);
					windowEnd = writePos;
					return InflateFlush(r);
				}
				break;
			}
			case 1:
			{
				// Reads the 16-bit length and its 16-bit complement. The buffer is byte aligned
				// here, so exactly 32 bits are gathered.
				while (bufferBits < 32)
				{
					if (availableIn != 0)
					{
						r = 0;
					}
					else
					{
						bitBuffer = buffer;
						bitCount = bufferBits;
						stream.SetAvailIn(availableIn);
						stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
						stream.SetNextInIndex(inputIndex);
						windowEnd = writePos;
						return InflateFlush(r);
					}
					availableIn--;
					buffer |= (stream.GetNextIn()[inputIndex++] & 0xFF) << bufferBits;
					bufferBits += 8;
				}
				// The upper half must be the one's complement of the lower, e.g. length 0x0005
				// with 0xFFFA; otherwise the block is corrupt.
				if ((BitUtil.ShiftRight(~buffer, 16) & 0xFFFF) != (buffer & 0xFFFF))
				{
					state = 9;
					stream.SetMessage(StringTable2.Lookup(-2076454209));
					r = -3;
					bitBuffer = buffer;
					bitCount = bufferBits;
					stream.SetAvailIn(availableIn);
					stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
					stream.SetNextInIndex(inputIndex);
					windowEnd = writePos;
					return InflateFlush(r);
				}
				storedRemaining = buffer & 0xFFFF;
				// All 32 bits were used, so clearing the buffer loses nothing. A zero-length
				// stored block goes straight to the next header or to the final flush.
				buffer = (bufferBits = 0);
				state = ((storedRemaining != 0) ? 2 : ((lastBlock != 0) ? 7 : 0));
				break;
			}
			case 2:
			{
				if (availableIn == 0)
				{
					bitBuffer = buffer;
					bitCount = bufferBits;
					stream.SetAvailIn(availableIn);
					stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
					stream.SetNextInIndex(inputIndex);
					windowEnd = writePos;
					return InflateFlush(r);
				}
				// With the window full, writing first wraps to 0 if the reader has left the start.
				// Output is then flushed to free space, and if there is still no room the call
				// returns so the caller can drain output.
				if (freeSpace == 0)
				{
					if (writePos == windowSize && readPos != 0)
					{
						writePos = 0;
						freeSpace = ((writePos < readPos) ? (readPos - writePos - 1) : (windowSize - writePos));
					}
					if (freeSpace == 0)
					{
						windowEnd = writePos;
						r = InflateFlush(r);
						writePos = windowEnd;
						freeSpace = ((writePos < readPos) ? (readPos - writePos - 1) : (windowSize - writePos));
						if (writePos == windowSize && readPos != 0)
						{
							writePos = 0;
							freeSpace = ((writePos < readPos) ? (readPos - writePos - 1) : (windowSize - writePos));
						}
						if (freeSpace == 0)
						{
							bitBuffer = buffer;
							bitCount = bufferBits;
							stream.SetAvailIn(availableIn);
							stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
							stream.SetNextInIndex(inputIndex);
							windowEnd = writePos;
							return InflateFlush(r);
						}
					}
				}
				r = 0;
				// Copies as many bytes as the remaining length, the available input and the free
				// window space all allow.
				int count = storedRemaining;
				if (count > availableIn)
				{
					count = availableIn;
				}
				if (count > freeSpace)
				{
					count = freeSpace;
				}
				Array.Copy(stream.GetNextIn(), inputIndex, window, writePos, count);
				inputIndex += count;
				availableIn -= count;
				writePos += count;
				freeSpace -= count;
				storedRemaining -= count;
				if (storedRemaining == 0)
				{
					state = ((lastBlock != 0) ? 7 : 0);
				}
				break;
			}
			case 3:
			{
				while (bufferBits < 14)
				{
					if (availableIn != 0)
					{
						r = 0;
					}
					else
					{
						bitBuffer = buffer;
						bitCount = bufferBits;
						stream.SetAvailIn(availableIn);
						stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
						stream.SetNextInIndex(inputIndex);
						windowEnd = writePos;
						return InflateFlush(r);
					}
					availableIn--;
					buffer |= (stream.GetNextIn()[inputIndex++] & 0xFF) << bufferBits;
					bufferBits += 8;
				}
				// Example: 29 extra literal and 29 extra distance codes give 258 + 29 + 29 = 316
				// lengths. A count above 29 in either field is rejected.
				int table = (tableInfo = buffer & 0x3FFF);
				if ((table & 0x1F) > 29 || (table >> 5 & 0x1F) > 29)
				{
					state = 9;
					stream.SetMessage(StringTable2.Lookup(-2076454180));
					r = -3;
					bitBuffer = buffer;
					bitCount = bufferBits;
					stream.SetAvailIn(availableIn);
					stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
					stream.SetNextInIndex(inputIndex);
					windowEnd = writePos;
					return InflateFlush(r);
				}
				table = 258 + (table & 0x1F) + (table >> 5 & 0x1F);
				// A reused array must have its first entries zeroed for the new block.
				if (bitLengths == null || bitLengths.Length < table)
				{
					bitLengths = new int[table];
				}
				else
				{
					for (int j = 0; j < table; j++)
					{
						bitLengths[j] = 0;
					}
				}
				buffer = BitUtil.ShiftRight(buffer, 14);
				bufferBits -= 14;
				index = 0;
				state = 4;
				break;
			}
			case 4:
			{
				// The top 4 bits of tableInfo plus 4 give how many 3-bit lengths arrive, in
				// BorderOrder. The rest of the 19 are set to zero.
				while (index < 4 + BitUtil.ShiftRight(tableInfo, 10))
				{
					while (bufferBits < 3)
					{
						if (availableIn != 0)
						{
							r = 0;
						}
						else
						{
							bitBuffer = buffer;
							bitCount = bufferBits;
							stream.SetAvailIn(availableIn);
							stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
							stream.SetNextInIndex(inputIndex);
							windowEnd = writePos;
							return InflateFlush(r);
						}
						availableIn--;
						buffer |= (stream.GetNextIn()[inputIndex++] & 0xFF) << bufferBits;
						bufferBits += 8;
					}
					bitLengths[BorderOrder[index++]] = buffer & 7;
					buffer = BitUtil.ShiftRight(buffer, 3);
					bufferBits -= 3;
				}
				while (index < 19)
				{
					bitLengths[BorderOrder[index++]] = 0;
				}
				bitLengthBits[0] = 7;
				int result = treeBuilder.BuildBitLengthTree(bitLengths, bitLengthBits, bitLengthTree, huffmanTable, stream);
				// A -3 result marks the data bad and drops the lengths array. Other nonzero
				// results are returned without changing state.
				if (result != 0)
				{
					r = result;
					if (r == -3)
					{
						bitLengths = null;
						state = 9;
					}
					bitBuffer = buffer;
					bitCount = bufferBits;
					stream.SetAvailIn(availableIn);
					stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
					stream.SetNextInIndex(inputIndex);
					windowEnd = writePos;
					return InflateFlush(r);
				}
				index = 0;
				state = 5;
				break;
			}
			case 5:
			{
				while (true)
				{
					int table = tableInfo;
					if (index >= 258 + (table & 0x1F) + (table >> 5 & 0x1F))
					{
						break;
					}
					int bits = bitLengthBits[0];
					while (bufferBits < bits)
					{
						if (availableIn != 0)
						{
							r = 0;
						}
						else
						{
							bitBuffer = buffer;
							bitCount = bufferBits;
							stream.SetAvailIn(availableIn);
							stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
							stream.SetNextInIndex(inputIndex);
							windowEnd = writePos;
							return InflateFlush(r);
						}
						availableIn--;
						buffer |= (stream.GetNextIn()[inputIndex++] & 0xFF) << bufferBits;
						bufferBits += 8;
					}
					// Peeks without consuming: the code's bit length and value come from the
					// triple at the base index plus the masked low bits.
					bits = huffmanTable[(bitLengthTree[0] + (buffer & InflateMask[bits])) * 3 + 1];
					int code = huffmanTable[(bitLengthTree[0] + (buffer & InflateMask[bits])) * 3 + 2];
					// Values 0-15 are literal code lengths.
					if (code < 16)
					{
						buffer = BitUtil.ShiftRight(buffer, bits);
						bufferBits -= bits;
						bitLengths[index++] = code;
						continue;
					}
					// 16 repeats the previous length 3-6 times (2 extra bits), 17 writes 3-10
					// zeros (3 bits), and 18 writes 11-138 zeros (7 bits). Example: 18 with extra
					// bits 5 writes 16 zeros.
					int extraBits = ((code == 18) ? 7 : (code - 14));
					int repeat = ((code == 18) ? 11 : 3);
					while (bufferBits < bits + extraBits)
					{
						if (availableIn != 0)
						{
							r = 0;
						}
						else
						{
							bitBuffer = buffer;
							bitCount = bufferBits;
							stream.SetAvailIn(availableIn);
							stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
							stream.SetNextInIndex(inputIndex);
							windowEnd = writePos;
							return InflateFlush(r);
						}
						availableIn--;
						buffer |= (stream.GetNextIn()[inputIndex++] & 0xFF) << bufferBits;
						bufferBits += 8;
					}
					buffer = BitUtil.ShiftRight(buffer, bits);
					bufferBits -= bits;
					repeat += buffer & InflateMask[extraBits];
					buffer = BitUtil.ShiftRight(buffer, extraBits);
					bufferBits -= extraBits;
					int position = index;
					table = tableInfo;
					// A repeat may not run past the total length count, and 16 needs an earlier
					// length to copy.
					if (position + repeat > 258 + (table & 0x1F) + (table >> 5 & 0x1F) || (code == 16 && position < 1))
					{
						bitLengths = null;
						state = 9;
						stream.SetMessage(StringTable2.Lookup(-2076454166));
						r = -3;
						bitBuffer = buffer;
						bitCount = bufferBits;
						stream.SetAvailIn(availableIn);
						stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
						stream.SetNextInIndex(inputIndex);
						windowEnd = writePos;
						return InflateFlush(r);
					}
					code = ((code == 16) ? bitLengths[position - 1] : 0);
					do
					{
						bitLengths[position++] = code;
					}
					while (--repeat != 0);
					index = position;
				}
				// Builds the literal and distance trees from the collected lengths, requesting 9-
				// and 6-bit lookups. The first 257 + low-5-bits entries are literal lengths and
				// the next 1 + next-5-bits are distance lengths.
				bitLengthTree[0] = -1;
				int[] literalBits = new int[1] { 9 };
				int[] distanceBits = new int[1] { 6 };
				int[] literalStart = new int[1];
				int[] distanceStart = new int[1];
				int info = tableInfo;
				int result = treeBuilder.BuildDynamicTrees(257 + (info & 0x1F), 1 + (info >> 5 & 0x1F), bitLengths, literalBits, distanceBits, literalStart, distanceStart, huffmanTable, stream);
				if (result != 0)
				{
					if (result == -3)
					{
						bitLengths = null;
						state = 9;
					}
					r = result;
					bitBuffer = buffer;
					bitCount = bufferBits;
					stream.SetAvailIn(availableIn);
					stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
					stream.SetNextInIndex(inputIndex);
					windowEnd = writePos;
					return InflateFlush(r);
				}
				huffmanDecoder.Init(literalBits[0], distanceBits[0], huffmanTable, literalStart[0], huffmanTable, distanceStart[0]);
				state = 6;
				break;
			}
			// InflateCodes reads and writes the fields and the stream directly, so the locals are
			// stored before the call and reloaded after it. Only a result of 1, meaning the block
			// ended, continues here.
			case 6:
				bitBuffer = buffer;
				bitCount = bufferBits;
				stream.SetAvailIn(availableIn);
				stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
				stream.SetNextInIndex(inputIndex);
				windowEnd = writePos;
				if ((r = huffmanDecoder.Process(this, r)) != 1)
				{
					return InflateFlush(r);
				}
				r = 0;
				inputIndex = stream.GetNextInIndex();
				availableIn = stream.GetAvailIn();
				buffer = bitBuffer;
				bufferBits = bitCount;
				writePos = windowEnd;
				freeSpace = ((writePos < readPos) ? (readPos - writePos - 1) : (windowSize - writePos));
				state = ((lastBlock != 0) ? 7 : 0);
				break;
			// After the final block the window must drain completely. While readPos lags
			// windowEnd, the call returns to wait for more output space.
			case 7:
				windowEnd = writePos;
				r = InflateFlush(r);
				writePos = windowEnd;
				freeSpace = ((writePos < readPos) ? (readPos - writePos - 1) : (windowSize - writePos));
				if (readPos != windowEnd)
				{
					bitBuffer = buffer;
					bitCount = bufferBits;
					stream.SetAvailIn(availableIn);
					stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
					stream.SetNextInIndex(inputIndex);
					windowEnd = writePos;
					return InflateFlush(r);
				}
				state = 8;
				break;
			case 8:
				// 1 marks the end of the compressed data.
				r = 1;
				bitBuffer = buffer;
				bitCount = bufferBits;
				stream.SetAvailIn(availableIn);
				stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
				stream.SetNextInIndex(inputIndex);
				windowEnd = writePos;
				return InflateFlush(r);
			case 9:
				// A failed stream returns -3 on every later call.
				r = -3;
				bitBuffer = buffer;
				bitCount = bufferBits;
				stream.SetAvailIn(availableIn);
				stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
				stream.SetNextInIndex(inputIndex);
				windowEnd = writePos;
				return InflateFlush(r);
			default:
				r = -2;
				bitBuffer = buffer;
				bitCount = bufferBits;
				stream.SetAvailIn(availableIn);
				stream.SetTotalIn(stream.GetTotalIn() + (inputIndex - stream.GetNextInIndex()));
				stream.SetNextInIndex(inputIndex);
				windowEnd = writePos;
				return InflateFlush(r);
			}
		}
	}

	internal void Free()
	{
		Reset(null);
		window = null;
		huffmanTable = null;
	}

	internal void SetDictionary(byte[] dictionary, int start, int length)
	{
		// Dictionary bytes become history for back-references. Setting readPos equal to windowEnd
		// keeps them out of the output. A length larger than the window makes Array.Copy throw.
		Array.Copy(dictionary, start, window, 0, length);
		readPos = (windowEnd = length);
	}

	internal int IsSyncPoint()
	{
		// 1 only while waiting for a stored block's length fields.
		return (state == 1) ? 1 : 0;
	}

	/// <summary>
	/// Moves window bytes to the output, at most availOut, in up to two runs when the data wraps.
	/// The checksum covers exactly the bytes handed out. A -5 result becomes 0 when bytes move.
	/// </summary>
	internal int InflateFlush(int r)
	{
		int outputIndex = stream.GetNextOutIndex();
		int start = readPos;
		// The first run goes to windowEnd, or to the end of the window when the data wraps.
		// Example: size 8, readPos 6, windowEnd 3 with ample output space copies 2 bytes (6-7),
		// then 3 bytes (0-2).
		int count = ((start <= windowEnd) ? windowEnd : windowSize) - start;
		if (count > stream.GetAvailOut())
		{
			count = stream.GetAvailOut();
		}
		if (count != 0 && r == -5)
		{
			r = 0;
		}
		stream.SetAvailOut(stream.GetAvailOut() - count);
		stream.SetTotalOut(stream.GetTotalOut() + count);
		if (checksumSource != null)
		{
			stream.Checksum = (checksum = Adler32.UpdateChecksum(checksum, window, start, count));
		}
		Array.Copy(window, start, stream.GetNextOut(), outputIndex, count);
		outputIndex += count;
		start += count;
		// Second run after wrapping. A windowEnd sitting at windowSize also wraps to 0.
		if (start == windowSize)
		{
			start = 0;
			if (windowEnd == windowSize)
			{
				windowEnd = 0;
			}
			count = windowEnd - start;
			if (count > stream.GetAvailOut())
			{
				count = stream.GetAvailOut();
			}
			if (count != 0 && r == -5)
			{
				r = 0;
			}
			stream.SetAvailOut(stream.GetAvailOut() - count);
			stream.SetTotalOut(stream.GetTotalOut() + count);
			if (checksumSource != null)
			{
				stream.Checksum = (checksum = Adler32.UpdateChecksum(checksum, window, start, count));
			}
			Array.Copy(window, start, stream.GetNextOut(), outputIndex, count);
			outputIndex += count;
			start += count;
		}
		stream.SetNextOutIndex(outputIndex);
		readPos = start;
		return r;
	}
}
