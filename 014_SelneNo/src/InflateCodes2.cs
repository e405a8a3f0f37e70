/*
 * Decodes the Huffman-coded literal/length and distance symbols of a DEFLATE block into the
 * decoder's circular window, and can stop and resume across calls when input or window space runs
 * out. Initialize stores the root tables, then Process runs a state machine kept in Mode. Whenever
 * the window has at least 258 free bytes and 10 input bytes remain, Process hands off to
 * DecodeFast, which decodes without per-byte checks. Both methods copy the input position, bit
 * buffer and write position into locals. They must write these back to the CompressionEngine and
 * InflateDecoder before any Flush, return or hand-off, because those objects hold the shared
 * state.
 */
using System;

internal sealed class InflateCodes2
{
	/// <summary>
	/// State kept between calls: 0 start, 1 literal/length code, 2 length extra bits, 3 distance
	/// code, 4 distance extra bits, 5 copy, 6 literal output, 7 end-of-block drain, 8 done, 9
	/// error. Any other value yields -2.
	/// </summary>
	internal int Mode;

	/// <summary>
	/// Bytes still to copy for the current match. It is the table base plus the extra bits, counted
	/// down in mode 5 so that a return for space can resume the copy.
	/// </summary>
	internal int Length;

	/// <summary>
	/// Table and subtable offset in use by modes 1 and 3. Following a subtable link changes
	/// TableIndex and NeededBits but not Mode, so a chain of links survives a return for more
	/// input.
	/// </summary>
	internal int[] CurrentTable;

	internal int TableIndex;

	internal int NeededBits;

	internal int LiteralValue;

	/// <summary>
	/// Count of extra bits still to read, taken from the low four bits of the table op.
	/// </summary>
	internal int ExtraBits;

	/// <summary>
	/// Distance base, completed in mode 4 by adding the extra bits.
	/// </summary>
	internal int DistanceBase;

	/// <summary>
	/// Widths of the root lookups, meaning how many low bits of the bit buffer index each root
	/// table.
	/// </summary>
	internal byte LiteralLengthBits;

	internal byte DistanceBits;

	/// <summary>
	/// Tables are flat int arrays of triples (op, bits to drop, value). The index fields give the
	/// root table offset, counted in triples.
	/// </summary>
	internal int[] LiteralLengthTree;

	internal int LiteralLengthTreeIndex;

	internal int[] DistanceTree;

	internal int DistanceTreeIndex;

	internal InflateCodes2()
	{
	}

	/// <summary>
	/// Must run before Process for each block. It resets Mode to 0 and clears CurrentTable so
	/// decoding starts at the literal/length root, and it narrows the bit widths to bytes.
	/// </summary>
	internal void Initialize(int literalLengthBits, int distanceBits, int[] literalLengthTree, int literalLengthTreeIndex, int[] distanceTree, int distanceTreeIndex)
	{
		Mode = 0;
		LiteralLengthBits = (byte)literalLengthBits;
		DistanceBits = (byte)distanceBits;
		LiteralLengthTree = literalLengthTree;
		LiteralLengthTreeIndex = literalLengthTreeIndex;
		DistanceTree = distanceTree;
		DistanceTreeIndex = distanceTreeIndex;
		CurrentTable = null;
	}

	/// <summary>
	/// Runs until it needs more input or window space, reaches the end of the block, or hits an
	/// error. result carries the caller's status into Flush, and Flush's value is returned.
	/// </summary>
	internal int Process(InflateDecoder decoder, int result)
	{
		CompressionEngine codec = decoder.stream;
		int nextIn = codec.NextIn;
		int availableIn = codec.AvailableBytesIn;
		int bitBuffer = decoder.bitBuffer;
		int bitCount = decoder.bitCount;
		int writePos = decoder.writePos;
		// Free bytes after writePos. With the reader ahead, the limit is readPos minus one,
		// otherwise the window end. For example, writePos 10 and readPos 40 give 29; writePos 100,
		// readPos 40 and window 32768 give 32668. The held-back byte keeps writePos from reaching
		// readPos, which would read as an empty window.
		int space = ((writePos < decoder.readPos) ? (decoder.readPos - writePos - 1) : (decoder.windowSize - writePos));
		while (true)
		{
			switch (Mode)
			{
			case 0:
				// The fast path needs room for the longest match DEFLATE allows (258 bytes) and 10
				// input bytes so it can refill bits unchecked. Local state is stored first because
				// DecodeFast reads it from the shared objects.
				if (space >= 258 && availableIn >= 10)
				{
					decoder.bitBuffer = bitBuffer;
					decoder.bitCount = bitCount;
					codec.AvailableBytesIn = availableIn;
					// TotalBytesIn must grow by the bytes consumed before NextIn is overwritten,
					// since the difference uses the old NextIn.
					codec.TotalBytesIn += nextIn - codec.NextIn;
					codec.NextIn = nextIn;
					decoder.writePos = writePos;
					result = DecodeFast(LiteralLengthBits, DistanceBits, LiteralLengthTree, LiteralLengthTreeIndex, DistanceTree, DistanceTreeIndex, decoder, codec);
					nextIn = codec.NextIn;
					availableIn = codec.AvailableBytesIn;
					bitBuffer = decoder.bitBuffer;
					bitCount = decoder.bitCount;
					writePos = decoder.writePos;
					space = ((writePos < decoder.readPos) ? (decoder.readPos - writePos - 1) : (decoder.windowSize - writePos));
					if (result != 0)
					{
						// DecodeFast returns 1 at the end of the block and -3 on a bad code. On 0
						// the slow path decodes whatever remains.
						Mode = ((result == 1) ? 7 : 9);
						break;
					}
				}
				NeededBits = LiteralLengthBits;
				CurrentTable = LiteralLengthTree;
				TableIndex = LiteralLengthTreeIndex;
				Mode = 1;
				goto case 1;
			case 1:
			{
				// Whole input bytes are shifted in above the existing bits until enough are
				// buffered. If input runs out, state is saved and Flush returns, and the next call
				// resumes in this mode. result keeps the caller's value until a byte is consumed,
				// then becomes 0.
				int need = NeededBits;
				for (; bitCount < need; bitCount += 8)
				{
					if (availableIn != 0)
					{
						result = 0;
					}
					else
					{
						decoder.bitBuffer = bitBuffer;
						decoder.bitCount = bitCount;
						codec.AvailableBytesIn = availableIn;
						codec.TotalBytesIn += nextIn - codec.NextIn;
						codec.NextIn = nextIn;
						decoder.writePos = writePos;
						return decoder.Flush(result);
					}
					availableIn--;
					bitBuffer |= (codec.InputBuffer[nextIn++] & 0xFF) << bitCount;
				}
				// The low need bits index the table. For example, TableIndex 0 with low bits 5
				// gives entry 15. Only that entry's own bit count is dropped, so the remaining
				// bits stay for the next step.
				int entry = (TableIndex + (bitBuffer & BitMasks.masks[need])) * 3;
				bitBuffer >>= CurrentTable[entry + 1];
				bitCount -= CurrentTable[entry + 1];
				int operation = CurrentTable[entry];
				// op 0 is a literal byte.
				if (operation == 0)
				{
					LiteralValue = CurrentTable[entry + 2];
					Mode = 6;
					break;
				}
				// Bit 0x10 marks a length base, with the number of extra bits in the low four
				// bits.
				if ((operation & 0x10) != 0)
				{
					ExtraBits = operation & 0xF;
					Length = CurrentTable[entry + 2];
					Mode = 2;
					break;
				}
				// Without 0x40 the entry links to a subtable: op is its index width and value is
				// its offset from this entry.
				if ((operation & 0x40) == 0)
				{
					NeededBits = operation;
					TableIndex = entry / 3 + CurrentTable[entry + 2];
					break;
				}
				// 0x40 together with 0x20 ends the block; 0x40 alone is an invalid code.
				if ((operation & 0x20) != 0)
				{
					Mode = 7;
					break;
				}
				Mode = 9;
				codec.Message = StringTable.GetString(1523547778);
				result = -3;
				decoder.bitBuffer = bitBuffer;
				decoder.bitCount = bitCount;
				codec.AvailableBytesIn = availableIn;
				codec.TotalBytesIn += nextIn - codec.NextIn;
				codec.NextIn = nextIn;
				decoder.writePos = writePos;
				return decoder.Flush(result);
			}
			case 2:
			{
				int need = ExtraBits;
				for (; bitCount < need; bitCount += 8)
				{
					if (availableIn != 0)
					{
						result = 0;
					}
					else
					{
						decoder.bitBuffer = bitBuffer;
						decoder.bitCount = bitCount;
						codec.AvailableBytesIn = availableIn;
						codec.TotalBytesIn += nextIn - codec.NextIn;
						codec.NextIn = nextIn;
						decoder.writePos = writePos;
						return decoder.Flush(result);
					}
					availableIn--;
					bitBuffer |= (codec.InputBuffer[nextIn++] & 0xFF) << bitCount;
				}
				// Adds the extra bits to finish the length, then switches to the root of the
				// distance table.
				Length += bitBuffer & BitMasks.masks[need];
				bitBuffer >>= need;
				bitCount -= need;
				NeededBits = DistanceBits;
				CurrentTable = DistanceTree;
				TableIndex = DistanceTreeIndex;
				Mode = 3;
				goto case 3;
			}
			case 3:
			{
				int need;
				for (need = NeededBits; bitCount < need; bitCount += 8)
				{
					if (availableIn != 0)
					{
						result = 0;
					}
					else
					{
						decoder.bitBuffer = bitBuffer;
						decoder.bitCount = bitCount;
						codec.AvailableBytesIn = availableIn;
						codec.TotalBytesIn += nextIn - codec.NextIn;
						codec.NextIn = nextIn;
						decoder.writePos = writePos;
						return decoder.Flush(result);
					}
					availableIn--;
					bitBuffer |= (codec.InputBuffer[nextIn++] & 0xFF) << bitCount;
				}
				int entry = (TableIndex + (bitBuffer & BitMasks.masks[need])) * 3;
				bitBuffer >>= CurrentTable[entry + 1];
				bitCount -= CurrentTable[entry + 1];
				int operation = CurrentTable[entry];
				// The distance table has no literal or end marker, so only a base with extra bits
				// or a subtable link is valid.
				if ((operation & 0x10) != 0)
				{
					ExtraBits = operation & 0xF;
					DistanceBase = CurrentTable[entry + 2];
					Mode = 4;
					break;
				}
				if ((operation & 0x40) == 0)
				{
					NeededBits = operation;
					TableIndex = entry / 3 + CurrentTable[entry + 2];
					break;
				}
				Mode = 9;
				codec.Message = StringTable.GetString(1523546476);
				result = -3;
				decoder.bitBuffer = bitBuffer;
				decoder.bitCount = bitCount;
				codec.AvailableBytesIn = availableIn;
				codec.TotalBytesIn += nextIn - codec.NextIn;
				codec.NextIn = nextIn;
				decoder.writePos = writePos;
				return decoder.Flush(result);
			}
			case 4:
			{
				int need = ExtraBits;
				for (; bitCount < need; bitCount += 8)
				{
					if (availableIn != 0)
					{
						result = 0;
					}
					else
					{
						decoder.bitBuffer = bitBuffer;
						decoder.bitCount = bitCount;
						codec.AvailableBytesIn = availableIn;
						codec.TotalBytesIn += nextIn - codec.NextIn;
						codec.NextIn = nextIn;
						decoder.writePos = writePos;
						return decoder.Flush(result);
					}
					availableIn--;
					bitBuffer |= (codec.InputBuffer[nextIn++] & 0xFF) << bitCount;
				}
				DistanceBase += bitBuffer & BitMasks.masks[need];
				bitBuffer >>= need;
				bitCount -= need;
				Mode = 5;
				goto case 5;
			}
			case 5:
			{
				// The source lies DistanceBase bytes behind writePos, wrapped around the window.
				// For example, writePos 3, distance 5 and window 32768 give 32766.
				int copyPos = writePos - DistanceBase;
				while (copyPos < 0)
				{
					copyPos += decoder.windowSize;
				}
				// Copies byte by byte so that a distance shorter than the length repeats the
				// pattern; distance 1 with length 4 writes the last byte four times.
				while (Length != 0)
				{
					// When the window is full, writePos first wraps to 0 if the reader has left
					// the start, then output is flushed to free space. If neither helps, state is
					// saved and the method returns.
					if (space == 0)
					{
						if (writePos == decoder.windowSize && decoder.readPos != 0)
						{
							writePos = 0;
							space = ((writePos < decoder.readPos) ? (decoder.readPos - writePos - 1) : (decoder.windowSize - writePos));
						}
						if (space == 0)
						{
							decoder.writePos = writePos;
							result = decoder.Flush(result);
							writePos = decoder.writePos;
							space = ((writePos < decoder.readPos) ? (decoder.readPos - writePos - 1) : (decoder.windowSize - writePos));
							if (writePos == decoder.windowSize && decoder.readPos != 0)
							{
								writePos = 0;
								space = ((writePos < decoder.readPos) ? (decoder.readPos - writePos - 1) : (decoder.windowSize - writePos));
							}
							if (space == 0)
							{
								decoder.bitBuffer = bitBuffer;
								decoder.bitCount = bitCount;
								codec.AvailableBytesIn = availableIn;
								codec.TotalBytesIn += nextIn - codec.NextIn;
								codec.NextIn = nextIn;
								decoder.writePos = writePos;
								return decoder.Flush(result);
							}
						}
					}
					decoder.window[writePos++] = decoder.window[copyPos++];
					space--;
					if (copyPos == decoder.windowSize)
					{
						copyPos = 0;
					}
					Length--;
				}
				Mode = 0;
				break;
			}
			case 6:
			{
				// Same search for space as the copy loop, before writing a single literal.
				if (space == 0)
				{
					if (writePos == decoder.windowSize && decoder.readPos != 0)
					{
						writePos = 0;
						space = ((writePos < decoder.readPos) ? (decoder.readPos - writePos - 1) : (decoder.windowSize - writePos));
					}
					if (space == 0)
					{
						decoder.writePos = writePos;
						result = decoder.Flush(result);
						writePos = decoder.writePos;
						space = ((writePos < decoder.readPos) ? (decoder.readPos - writePos - 1) : (decoder.windowSize - writePos));
						if (writePos == decoder.windowSize && decoder.readPos != 0)
						{
							writePos = 0;
							space = ((writePos < decoder.readPos) ? (decoder.readPos - writePos - 1) : (decoder.windowSize - writePos));
						}
						if (space == 0)
						{
							decoder.bitBuffer = bitBuffer;
							decoder.bitCount = bitCount;
							codec.AvailableBytesIn = availableIn;
							codec.TotalBytesIn += nextIn - codec.NextIn;
							codec.NextIn = nextIn;
							decoder.writePos = writePos;
							return decoder.Flush(result);
						}
					}
				}
				result = 0;
				decoder.window[writePos++] = (byte)LiteralValue;
				space--;
				Mode = 0;
				break;
			}
			case 7:
				// At most one whole unused byte in the bit buffer is returned to the input, since
				// bits past the block's end are not part of it.
				if (bitCount > 7)
				{
					bitCount -= 8;
					availableIn++;
					nextIn--;
				}
				decoder.writePos = writePos;
				result = decoder.Flush(result);
				writePos = decoder.writePos;
				space = ((writePos < decoder.readPos) ? (decoder.readPos - writePos - 1) : (decoder.windowSize - writePos));
				// If the flush left output unread, the method returns still in mode 7, so the next
				// call drains again before reporting the end of the block.
				if (decoder.readPos != decoder.writePos)
				{
					decoder.bitBuffer = bitBuffer;
					decoder.bitCount = bitCount;
					codec.AvailableBytesIn = availableIn;
					codec.TotalBytesIn += nextIn - codec.NextIn;
					codec.NextIn = nextIn;
					decoder.writePos = writePos;
					return decoder.Flush(result);
				}
				Mode = 8;
				goto case 8;
			case 8:
				result = 1;
				decoder.bitBuffer = bitBuffer;
				decoder.bitCount = bitCount;
				codec.AvailableBytesIn = availableIn;
				codec.TotalBytesIn += nextIn - codec.NextIn;
				codec.NextIn = nextIn;
				decoder.writePos = writePos;
				return decoder.Flush(result);
			case 9:
				result = -3;
				decoder.bitBuffer = bitBuffer;
				decoder.bitCount = bitCount;
				codec.AvailableBytesIn = availableIn;
				codec.TotalBytesIn += nextIn - codec.NextIn;
				codec.NextIn = nextIn;
				decoder.writePos = writePos;
				return decoder.Flush(result);
			default:
				result = -2;
				decoder.bitBuffer = bitBuffer;
				decoder.bitCount = bitCount;
				codec.AvailableBytesIn = availableIn;
				codec.TotalBytesIn += nextIn - codec.NextIn;
				codec.NextIn = nextIn;
				decoder.writePos = writePos;
				return decoder.Flush(result);
			}
		}
	}

	/// <summary>
	/// Decodes without input or space checks while 258 free window bytes and 10 input bytes remain.
	/// It returns 0 when those margins run out, 1 at the end of the block and -3 on an invalid
	/// code, writing its positions back before each return.
	/// </summary>
	internal int DecodeFast(int literalLengthBits, int distanceBits, int[] literalLengthTree, int literalLengthTreeIndex, int[] distanceTree, int distanceTreeIndex, InflateDecoder decoder, CompressionEngine codec)
	{
		int nextIn = codec.NextIn;
		int availableIn = codec.AvailableBytesIn;
		int bitBuffer = decoder.bitBuffer;
		int bitCount = decoder.bitCount;
		int writePos = decoder.writePos;
		int space = ((writePos < decoder.readPos) ? (decoder.readPos - writePos - 1) : (decoder.windowSize - writePos));
		int literalMask = BitMasks.masks[literalLengthBits];
		int distanceMask = BitMasks.masks[distanceBits];
		int count;
		do
		{
			// Keeps at least 20 bits buffered before a literal/length lookup. The 10-byte input
			// margin in the loop condition is what allows reading without checks.
			while (bitCount < 20)
			{
				availableIn--;
				bitBuffer |= (codec.InputBuffer[nextIn++] & 0xFF) << bitCount;
				bitCount += 8;
			}
			int index = bitBuffer & literalMask;
			int[] table = literalLengthTree;
			int tableIndex = literalLengthTreeIndex;
			int entry = (tableIndex + index) * 3;
			int operation = table[entry];
			// A literal found at the root is written directly; continue jumps to the do-while
			// condition.
			if (operation == 0)
			{
				bitBuffer >>= table[entry + 1];
				bitCount -= table[entry + 1];
				decoder.window[writePos++] = (byte)table[entry + 2];
				space--;
				continue;
			}
			// Walks subtable links for a length code, each pass dropping the current entry's bits
			// before its op is tested.
			while (true)
			{
				bitBuffer >>= table[entry + 1];
				bitCount -= table[entry + 1];
				if ((operation & 0x10) != 0)
				{
					operation &= 0xF;
					// Length is the base plus the extra bits. For example, base 11 with op 0x11
					// reads one bit, giving 11 or 12.
					count = table[entry + 2] + (bitBuffer & BitMasks.masks[operation]);
					bitBuffer >>= operation;
					bitCount -= operation;
					while (bitCount < 15)
					{
						availableIn--;
						bitBuffer |= (codec.InputBuffer[nextIn++] & 0xFF) << bitCount;
						bitCount += 8;
					}
					index = bitBuffer & distanceMask;
					table = distanceTree;
					tableIndex = distanceTreeIndex;
					entry = (tableIndex + index) * 3;
					operation = table[entry];
					// Same walk over the distance table; 0x40 without 0x10 is an invalid distance
					// and returns -3.
					while (true)
					{
						bitBuffer >>= table[entry + 1];
						bitCount -= table[entry + 1];
						if ((operation & 0x10) != 0)
						{
							break;
						}
						if ((operation & 0x40) != 0)
						{
							codec.Message = StringTable.GetString(1523546476);
							// Before returning, whole unread bytes in the bit buffer go back to
							// the input, at most as many as this call consumed. For example,
							// bitCount 21 with 12 bytes consumed returns 2 bytes and leaves
							// bitCount 5.
							count = codec.AvailableBytesIn - availableIn;
							count = ((bitCount >> 3 < count) ? (bitCount >> 3) : count);
							availableIn += count;
							nextIn -= count;
							bitCount -= count << 3;
							decoder.bitBuffer = bitBuffer;
							decoder.bitCount = bitCount;
							codec.AvailableBytesIn = availableIn;
							codec.TotalBytesIn += nextIn - codec.NextIn;
							codec.NextIn = nextIn;
							decoder.writePos = writePos;
							return -3;
						}
						index += table[entry + 2];
						index += bitBuffer & BitMasks.masks[operation];
						entry = (tableIndex + index) * 3;
						operation = table[entry];
					}
					operation &= 0xF;
					// Distance extra bits can exceed what the 15-bit refill left, so the buffer is
					// topped up again.
					while (bitCount < operation)
					{
						availableIn--;
						bitBuffer |= (codec.InputBuffer[nextIn++] & 0xFF) << bitCount;
						bitCount += 8;
					}
					int distance = table[entry + 2] + (bitBuffer & BitMasks.masks[operation]);
					bitBuffer >>= operation;
					bitCount -= operation;
					// Space is charged for the whole match up front; the 258-byte margin ensures
					// it fits.
					space -= count;
					int copyPos;
					// When the source does not wrap, the first two bytes are copied separately,
					// byte by byte when the distance is 1, so the second byte repeats the first.
					if (writePos >= distance)
					{
						copyPos = writePos - distance;
						if (writePos - copyPos > 0 && 2 > writePos - copyPos)
						{
							decoder.window[writePos++] = decoder.window[copyPos++];
							decoder.window[writePos++] = decoder.window[copyPos++];
							count -= 2;
						}
						else
						{
							Array.Copy(decoder.window, copyPos, decoder.window, writePos, 2);
							writePos += 2;
							copyPos += 2;
							count -= 2;
						}
					}
					else
					{
						// When the source wraps, copyPos moves into the window's end region. A
						// match running past the window end copies that tail first and continues
						// from index 0. For example, window 32768, writePos 10, distance 20 and
						// length 15 give copyPos 32758, then 10 bytes from the tail and 5 from the
						// start.
						copyPos = writePos - distance;
						do
						{
							copyPos += decoder.windowSize;
						}
						while (copyPos < 0);
						operation = decoder.windowSize - copyPos;
						if (count > operation)
						{
							count -= operation;
							if (writePos - copyPos > 0 && operation > writePos - copyPos)
							{
								do
								{
									decoder.window[writePos++] = decoder.window[copyPos++];
								}
								while (--operation != 0);
							}
							else
							{
								Array.Copy(decoder.window, copyPos, decoder.window, writePos, operation);
								writePos += operation;
								copyPos += operation;
								operation = 0;
							}
							copyPos = 0;
						}
					}
					// If the distance is shorter than the remaining count, the regions overlap
					// forward. Array.Copy acts as if through a temporary buffer and would not
					// repeat the pattern, so the copy goes byte by byte.
					if (writePos - copyPos > 0 && count > writePos - copyPos)
					{
						do
						{
							decoder.window[writePos++] = decoder.window[copyPos++];
						}
						while (--count != 0);
						break;
					}
					Array.Copy(decoder.window, copyPos, decoder.window, writePos, count);
					writePos += count;
					copyPos += count;
					count = 0;
					break;
				}
				// 0x40 with 0x20 ends the block (return 1); 0x40 alone is an invalid code (return
				// -3).
				if ((operation & 0x40) != 0)
				{
					if ((operation & 0x20) != 0)
					{
						count = codec.AvailableBytesIn - availableIn;
						count = ((bitCount >> 3 < count) ? (bitCount >> 3) : count);
						availableIn += count;
						nextIn -= count;
						bitCount -= count << 3;
						decoder.bitBuffer = bitBuffer;
						decoder.bitCount = bitCount;
						codec.AvailableBytesIn = availableIn;
						codec.TotalBytesIn += nextIn - codec.NextIn;
						codec.NextIn = nextIn;
						decoder.writePos = writePos;
						return 1;
					}
					codec.Message = StringTable.GetString(1523547778);
					count = codec.AvailableBytesIn - availableIn;
					count = ((bitCount >> 3 < count) ? (bitCount >> 3) : count);
					availableIn += count;
					nextIn -= count;
					bitCount -= count << 3;
					decoder.bitBuffer = bitBuffer;
					decoder.bitCount = bitCount;
					codec.AvailableBytesIn = availableIn;
					codec.TotalBytesIn += nextIn - codec.NextIn;
					codec.NextIn = nextIn;
					decoder.writePos = writePos;
					return -3;
				}
				// For a subtable link, the next index is the link's offset plus the next op bits
				// of input.
				index += table[entry + 2];
				index += bitBuffer & BitMasks.masks[operation];
				entry = (tableIndex + index) * 3;
				operation = table[entry];
				// A literal found in a subtable completes this symbol.
				if (operation == 0)
				{
					bitBuffer >>= table[entry + 1];
					bitCount -= table[entry + 1];
					decoder.window[writePos++] = (byte)table[entry + 2];
					space--;
					break;
				}
			}
		}
		while (space >= 258 && availableIn >= 10);
		// Normal exit once the margins run out, with the same give-back of unread bytes.
		count = codec.AvailableBytesIn - availableIn;
		count = ((bitCount >> 3 < count) ? (bitCount >> 3) : count);
		availableIn += count;
		nextIn -= count;
		bitCount -= count << 3;
		decoder.bitBuffer = bitBuffer;
		decoder.bitCount = bitCount;
		codec.AvailableBytesIn = availableIn;
		codec.TotalBytesIn += nextIn - codec.NextIn;
		codec.NextIn = nextIn;
		decoder.writePos = writePos;
		return 0;
	}
}
