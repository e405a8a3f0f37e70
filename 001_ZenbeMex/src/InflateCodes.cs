/*
 * Decodes the compressed symbols of one block into the InflateBlocks sliding window. It uses a
 * literal/length table and a distance table, and each table entry is a triple of operation, bit
 * count and value. Process is a resumable state machine: decoding state lives in fields. The bit
 * buffer, input position and window position are copied into locals on entry and written back to
 * blocks and stream before every return, and each return goes through blocks.Flush. When enough
 * space and input remain, Process hands off to ProcessFast, which decodes many symbols without
 * per-byte checks.
 */
using System;

internal sealed class InflateCodes
{
	/// <summary>
	/// InflateMask[n] keeps the low n bits of a value, e.g. InflateMask[5] is 31; it covers n from
	/// 0 to 16.
	/// </summary>
	private static readonly int[] InflateMask = new int[17]
	{
		0, 1, 3, 7, 15, 31, 63, 127, 255, 511,
		1023, 2047, 4095, 8191, 16383, 32767, 65535
	};

	/// <summary>
	/// Process states: 0 start, 1 literal/length code, 2 length extra bits, 3 distance code, 4
	/// distance extra bits, 5 copy, 6 write literal, 7 end of block, 8 done, 9 bad data; any other
	/// value returns -2.
	/// </summary>
	internal int state = 0;

	/// <summary>
	/// Bytes still to copy for the current match; state 5 counts this down to zero.
	/// </summary>
	internal int copyLength;

	/// <summary>
	/// Table searched in states 1 and 3; a sub-table link moves tableOffset instead of switching
	/// the array.
	/// </summary>
	internal int[] table;

	internal int tableOffset;

	/// <summary>
	/// Bits to peek for the next lookup; starts at literalBits or distanceBits and becomes a
	/// sub-table's width.
	/// </summary>
	internal int needBits;

	/// <summary>
	/// Byte decoded in state 1 and written to the window in state 6.
	/// </summary>
	internal int literal;

	/// <summary>
	/// Count of extra bits after a length or distance base, taken from the low four bits of the
	/// entry.
	/// </summary>
	internal int extraBits;

	/// <summary>
	/// Match distance back from the write position: the table base plus its extra bits.
	/// </summary>
	internal int distance;

	internal byte literalBits;

	internal byte distanceBits;

	/// <summary>
	/// Entries begin at offset*3 in each tree array, since each entry spans three ints.
	/// </summary>
	internal int[] literalTree;

	internal int literalTreeOffset;

	internal int[] distanceTree;

	internal int distanceTreeOffset;

	internal InflateCodes(int literalBits, int distanceBits, int[] literalTree, int literalTreeOffset, int[] distanceTree, int distanceTreeOffset, CompressionStream stream)
	{
	    this.literalBits = (byte)literalBits;
	    this.distanceBits = (byte)distanceBits;
	    this.literalTree = literalTree;
	    this.literalTreeOffset = literalTreeOffset;
	    this.distanceTree = distanceTree;
	    this.distanceTreeOffset = distanceTreeOffset;
	}

	/// <summary>
	/// Same as the other constructor, with both table offsets set to zero.
	/// </summary>
	internal InflateCodes(int literalBits, int distanceBits, int[] literalTree, int[] distanceTree, CompressionStream stream)
	{
	    this.literalBits = (byte)literalBits;
	    this.distanceBits = (byte)distanceBits;
	    this.literalTree = literalTree;
	    literalTreeOffset = 0;
	    this.distanceTree = distanceTree;
	    distanceTreeOffset = 0;
	}

	internal int Process(InflateBlocks blocks, CompressionStream stream, int result)
	{
		int inputIndex = stream.NextInIndex;
		int available = stream.InputAvailable;
		int bitBuffer = blocks.BitBuffer;
		int bitCount = blocks.BitCount;
		int writeIndex = blocks.WriteIndex;
		// Free window bytes before a wrap or the read position; one byte stays free when the
		// writer is behind the reader. E.g. End 32768, ReadIndex 100 and writeIndex 40 give 59,
		// while writeIndex 32000 gives 768.
		int space = ((writeIndex < blocks.ReadIndex) ? (blocks.ReadIndex - writeIndex - 1) : (blocks.End - writeIndex));
		int bits;
		int entryIndex;
		int entry;
		int copyIndex;
		while (true)
		{
			switch (state)
			{
			case 0:
				// Takes the fast path only at the thresholds its loop needs before each iteration,
				// since that loop reads input and writes the window without checking either.
				if (space >= 258 && available >= 10)
				{
					// ProcessFast works from blocks and stream, so the locals are stored before
					// the call and reloaded after it.
					blocks.BitBuffer = bitBuffer;
					blocks.BitCount = bitCount;
					stream.InputAvailable = available;
					stream.TotalIn += inputIndex - stream.NextInIndex;
					stream.NextInIndex = inputIndex;
					blocks.WriteIndex = writeIndex;
					result = ProcessFast(literalBits, distanceBits, literalTree, literalTreeOffset, distanceTree, distanceTreeOffset, blocks, stream);
					inputIndex = stream.NextInIndex;
					available = stream.InputAvailable;
					bitBuffer = blocks.BitBuffer;
					bitCount = blocks.BitCount;
					writeIndex = blocks.WriteIndex;
					space = ((writeIndex < blocks.ReadIndex) ? (blocks.ReadIndex - writeIndex - 1) : (blocks.End - writeIndex));
					if (result != 0)
					{
						// A fast result of 1 goes to end-of-block handling and any other nonzero
						// result goes to the error state; 0 falls through to a normal lookup.
						state = ((result == 1) ? 7 : 9);
						break;
					}
				}
				needBits = literalBits;
				table = literalTree;
				tableOffset = literalTreeOffset;
				state = 1;
				break;
			case 1:
				// Pulls whole input bytes into the bit buffer until the lookup has enough bits;
				// running out of input saves progress and returns, so decoding resumes in this
				// same state.
				bits = needBits;
				while (bitCount < bits)
				{
					if (available == 0)
					{
						blocks.BitBuffer = bitBuffer;
						blocks.BitCount = bitCount;
						stream.InputAvailable = available;
						stream.TotalIn += inputIndex - stream.NextInIndex;
						stream.NextInIndex = inputIndex;
						blocks.WriteIndex = writeIndex;
						return blocks.Flush(stream, result);
					}
					// After a byte is consumed, the pending result becomes 0, so a later return
					// reports 0 instead of the caller's incoming value.
					result = 0;
					available--;
					bitBuffer |= (stream.NextIn[inputIndex++] & 0xFF) << bitCount;
					bitCount += 8;
				}
				// The low needBits bits choose a slot after tableOffset, e.g. offset 0, needBits 9
				// and buffered bits 0x1A3 give slot 419, which is ints 1257 to 1259; the entry's
				// bit count is then dropped.
				entryIndex = (tableOffset + (bitBuffer & InflateMask[bits])) * 3;
				bitBuffer = ConversionHelper.ShiftRight(bitBuffer, table[entryIndex + 1]);
				bitCount -= table[entryIndex + 1];
				entry = table[entryIndex];
				// Operation 0 is a literal byte.
				if (entry == 0)
				{
					literal = table[entryIndex + 2];
					state = 6;
					break;
				}
				// Bit 0x10 marks a length base whose extra-bit count sits in the low four bits.
				if ((entry & 0x10) != 0)
				{
					extraBits = entry & 0xF;
					copyLength = table[entryIndex + 2];
					state = 2;
					break;
				}
				// Without 0x40 the entry links to a sub-table: its operation is the next bit
				// width, and its value is the offset relative to this entry's slot.
				if ((entry & 0x40) == 0)
				{
					needBits = entry;
					tableOffset = entryIndex / 3 + table[entryIndex + 2];
					break;
				}
				// 0x40 with 0x20 ends the block; 0x40 alone is an invalid code.
				if ((entry & 0x20) != 0)
				{
					state = 7;
					break;
				}
				state = 9;
				stream.Message = StringTable.GetString(1247473543);
				result = -3;
				blocks.BitBuffer = bitBuffer;
				blocks.BitCount = bitCount;
				stream.InputAvailable = available;
				stream.TotalIn += inputIndex - stream.NextInIndex;
				stream.NextInIndex = inputIndex;
				blocks.WriteIndex = writeIndex;
				return blocks.Flush(stream, result);
			case 2:
				bits = extraBits;
				while (bitCount < bits)
				{
					if (available == 0)
					{
						blocks.BitBuffer = bitBuffer;
						blocks.BitCount = bitCount;
						stream.InputAvailable = available;
						stream.TotalIn += inputIndex - stream.NextInIndex;
						stream.NextInIndex = inputIndex;
						blocks.WriteIndex = writeIndex;
						return blocks.Flush(stream, result);
					}
					result = 0;
					available--;
					bitBuffer |= (stream.NextIn[inputIndex++] & 0xFF) << bitCount;
					bitCount += 8;
				}
				// The length is the base plus the extra bits read as an unsigned number; the
				// distance table takes over next.
				copyLength += bitBuffer & InflateMask[bits];
				bitBuffer >>= bits;
				bitCount -= bits;
				needBits = distanceBits;
				table = distanceTree;
				tableOffset = distanceTreeOffset;
				state = 3;
				break;
			case 3:
				bits = needBits;
				while (bitCount < bits)
				{
					if (available == 0)
					{
						blocks.BitBuffer = bitBuffer;
						blocks.BitCount = bitCount;
						stream.InputAvailable = available;
						stream.TotalIn += inputIndex - stream.NextInIndex;
						stream.NextInIndex = inputIndex;
						blocks.WriteIndex = writeIndex;
						return blocks.Flush(stream, result);
					}
					result = 0;
					available--;
					bitBuffer |= (stream.NextIn[inputIndex++] & 0xFF) << bitCount;
					bitCount += 8;
				}
				entryIndex = (tableOffset + (bitBuffer & InflateMask[bits])) * 3;
				bitBuffer >>= table[entryIndex + 1];
				bitCount -= table[entryIndex + 1];
				entry = table[entryIndex];
				// The distance table holds no literal or end-of-block codes, so only a distance
				// base or a sub-table link is valid here.
				if ((entry & 0x10) != 0)
				{
					extraBits = entry & 0xF;
					distance = table[entryIndex + 2];
					state = 4;
					break;
				}
				if ((entry & 0x40) == 0)
				{
					needBits = entry;
					tableOffset = entryIndex / 3 + table[entryIndex + 2];
					break;
				}
				state = 9;
				stream.Message = StringTable.GetString(1247473509);
				result = -3;
				blocks.BitBuffer = bitBuffer;
				blocks.BitCount = bitCount;
				stream.InputAvailable = available;
				stream.TotalIn += inputIndex - stream.NextInIndex;
				stream.NextInIndex = inputIndex;
				blocks.WriteIndex = writeIndex;
				return blocks.Flush(stream, result);
			case 4:
				bits = extraBits;
				while (bitCount < bits)
				{
					if (available == 0)
					{
						blocks.BitBuffer = bitBuffer;
						blocks.BitCount = bitCount;
						stream.InputAvailable = available;
						stream.TotalIn += inputIndex - stream.NextInIndex;
						stream.NextInIndex = inputIndex;
						blocks.WriteIndex = writeIndex;
						return blocks.Flush(stream, result);
					}
					result = 0;
					available--;
					bitBuffer |= (stream.NextIn[inputIndex++] & 0xFF) << bitCount;
					bitCount += 8;
				}
				distance += bitBuffer & InflateMask[bits];
				bitBuffer >>= bits;
				bitCount -= bits;
				state = 5;
				break;
			case 5:
				// The source position wraps backwards through the circular window, e.g. writeIndex
				// 10, distance 30 and End 32768 give 32748.
				copyIndex = writeIndex - distance;
				while (copyIndex < 0)
				{
					copyIndex += blocks.End;
				}
				while (copyLength != 0)
				{
					// When the window is full, writing first wraps to 0 if the reader has left the
					// start, then output is flushed to free space; if there is still no room,
					// progress is saved so the copy resumes in state 5.
					if (space == 0)
					{
						if (writeIndex == blocks.End && blocks.ReadIndex != 0)
						{
							writeIndex = 0;
							space = ((writeIndex < blocks.ReadIndex) ? (blocks.ReadIndex - writeIndex - 1) : (blocks.End - writeIndex));
						}
						if (space == 0)
						{
							blocks.WriteIndex = writeIndex;
							result = blocks.Flush(stream, result);
							writeIndex = blocks.WriteIndex;
							space = ((writeIndex < blocks.ReadIndex) ? (blocks.ReadIndex - writeIndex - 1) : (blocks.End - writeIndex));
							if (writeIndex == blocks.End && blocks.ReadIndex != 0)
							{
								writeIndex = 0;
								space = ((writeIndex < blocks.ReadIndex) ? (blocks.ReadIndex - writeIndex - 1) : (blocks.End - writeIndex));
							}
							if (space == 0)
							{
								blocks.BitBuffer = bitBuffer;
								blocks.BitCount = bitCount;
								stream.InputAvailable = available;
								stream.TotalIn += inputIndex - stream.NextInIndex;
								stream.NextInIndex = inputIndex;
								blocks.WriteIndex = writeIndex;
								return blocks.Flush(stream, result);
							}
						}
					}
					// Copying one byte at a time lets an overlapping match repeat recent output,
					// e.g. distance 1 with length 5 writes the previous byte five times.
					blocks.Window[writeIndex++] = blocks.Window[copyIndex++];
					space--;
					if (copyIndex == blocks.End)
					{
						copyIndex = 0;
					}
					copyLength--;
				}
				state = 0;
				break;
			case 6:
				// Same room-making sequence as the copy state, for a single literal byte.
				if (space == 0)
				{
					if (writeIndex == blocks.End && blocks.ReadIndex != 0)
					{
						writeIndex = 0;
						space = ((writeIndex < blocks.ReadIndex) ? (blocks.ReadIndex - writeIndex - 1) : (blocks.End - writeIndex));
					}
					if (space == 0)
					{
						blocks.WriteIndex = writeIndex;
						result = blocks.Flush(stream, result);
						writeIndex = blocks.WriteIndex;
						space = ((writeIndex < blocks.ReadIndex) ? (blocks.ReadIndex - writeIndex - 1) : (blocks.End - writeIndex));
						if (writeIndex == blocks.End && blocks.ReadIndex != 0)
						{
							writeIndex = 0;
							space = ((writeIndex < blocks.ReadIndex) ? (blocks.ReadIndex - writeIndex - 1) : (blocks.End - writeIndex));
						}
						if (space == 0)
						{
							blocks.BitBuffer = bitBuffer;
							blocks.BitCount = bitCount;
							stream.InputAvailable = available;
							stream.TotalIn += inputIndex - stream.NextInIndex;
							stream.NextInIndex = inputIndex;
							blocks.WriteIndex = writeIndex;
							return blocks.Flush(stream, result);
						}
					}
				}
				result = 0;
				blocks.Window[writeIndex++] = (byte)literal;
				space--;
				state = 0;
				break;
			case 7:
				// Returns one whole byte still held in the bit buffer to the input.
				if (bitCount > 7)
				{
					bitCount -= 8;
					available++;
					inputIndex--;
				}
				blocks.WriteIndex = writeIndex;
				result = blocks.Flush(stream, result);
				writeIndex = blocks.WriteIndex;
				space = ((writeIndex < blocks.ReadIndex) ? (blocks.ReadIndex - writeIndex - 1) : (blocks.End - writeIndex));
				// Stays in state 7 until the flush has drained the window; only then does it
				// report the end of the block.
				if (blocks.ReadIndex != blocks.WriteIndex)
				{
					blocks.BitBuffer = bitBuffer;
					blocks.BitCount = bitCount;
					stream.InputAvailable = available;
					stream.TotalIn += inputIndex - stream.NextInIndex;
					stream.NextInIndex = inputIndex;
					blocks.WriteIndex = writeIndex;
					return blocks.Flush(stream, result);
				}
				state = 8;
				break;
			case 8:
				result = 1;
				blocks.BitBuffer = bitBuffer;
				blocks.BitCount = bitCount;
				stream.InputAvailable = available;
				stream.TotalIn += inputIndex - stream.NextInIndex;
				stream.NextInIndex = inputIndex;
				blocks.WriteIndex = writeIndex;
				return blocks.Flush(stream, result);
			case 9:
				result = -3;
				blocks.BitBuffer = bitBuffer;
				blocks.BitCount = bitCount;
				stream.InputAvailable = available;
				stream.TotalIn += inputIndex - stream.NextInIndex;
				stream.NextInIndex = inputIndex;
				blocks.WriteIndex = writeIndex;
				return blocks.Flush(stream, result);
			default:
				result = -2;
				blocks.BitBuffer = bitBuffer;
				blocks.BitCount = bitCount;
				stream.InputAvailable = available;
				stream.TotalIn += inputIndex - stream.NextInIndex;
				stream.NextInIndex = inputIndex;
				blocks.WriteIndex = writeIndex;
				return blocks.Flush(stream, result);
			}
		}
	}

	internal void Reset(CompressionStream stream)
	{
	}

	/// <summary>
	/// Called from state 0. Each iteration decodes one literal or one full match, and the loop
	/// repeats while at least 258 window bytes and 10 input bytes remain. It returns 0, 1 at the
	/// end of the block, or -3 on a bad code, after giving back any whole input bytes still in the
	/// bit buffer.
	/// </summary>
	internal int ProcessFast(int literalBits, int distanceBits, int[] literalTree, int literalTreeOffset, int[] distanceTree, int distanceTreeOffset, InflateBlocks blocks, CompressionStream stream)
	{
		int inputIndex = stream.NextInIndex;
		int available = stream.InputAvailable;
		int bitBuffer = blocks.BitBuffer;
		int bitCount = blocks.BitCount;
		int writeIndex = blocks.WriteIndex;
		int space = ((writeIndex < blocks.ReadIndex) ? (blocks.ReadIndex - writeIndex - 1) : (blocks.End - writeIndex));
		int literalMask = InflateMask[literalBits];
		int distanceMask = InflateMask[distanceBits];
		int copyCount;
		int copyIndex;
		int copyDistance;
		int entry;
		int index;
		int[] tree;
		int treeOffset;
		do
		{
			// Refills to at least 20 bits without checking input, relying on the loop's input
			// threshold.
			while (bitCount < 20)
			{
				available--;
				bitBuffer |= (stream.NextIn[inputIndex++] & 0xFF) << bitCount;
				bitCount += 8;
			}
			index = bitBuffer & literalMask;
			tree = literalTree;
			treeOffset = literalTreeOffset;
			entry = tree[(treeOffset + index) * 3];
			// A direct literal is written at once; continue jumps to the do-while condition.
			if (entry == 0)
			{
				bitBuffer >>= tree[(treeOffset + index) * 3 + 1];
				bitCount -= tree[(treeOffset + index) * 3 + 1];
				blocks.Window[writeIndex++] = (byte)tree[(treeOffset + index) * 3 + 2];
				space--;
				continue;
			}
			while (true)
			{
				// Drops this entry's bits, then branches on its operation as Process does.
				bitBuffer >>= tree[(treeOffset + index) * 3 + 1];
				bitCount -= tree[(treeOffset + index) * 3 + 1];
				if ((entry & 0x10) != 0)
				{
					entry &= 0xF;
					// The match length is the table base plus entry&0xF extra bits.
					copyCount = tree[(treeOffset + index) * 3 + 2] + (bitBuffer & InflateMask[entry]);
					bitBuffer >>= entry;
					bitCount -= entry;
					// Refills to at least 15 bits for the distance code.
					while (bitCount < 15)
					{
						available--;
						bitBuffer |= (stream.NextIn[inputIndex++] & 0xFF) << bitCount;
						bitCount += 8;
					}
					index = bitBuffer & distanceMask;
					tree = distanceTree;
					treeOffset = distanceTreeOffset;
					entry = tree[(treeOffset + index) * 3];
					while (true)
					{
						bitBuffer >>= tree[(treeOffset + index) * 3 + 1];
						bitCount -= tree[(treeOffset + index) * 3 + 1];
						if ((entry & 0x10) != 0)
						{
							break;
						}
						if ((entry & 0x40) != 0)
						{
							stream.Message = StringTable.GetString(1247473509);
							copyCount = stream.InputAvailable - available;
							copyCount = ((bitCount >> 3 < copyCount) ? (bitCount >> 3) : copyCount);
							available += copyCount;
							inputIndex -= copyCount;
							bitCount -= copyCount << 3;
							blocks.BitBuffer = bitBuffer;
							blocks.BitCount = bitCount;
							stream.InputAvailable = available;
							stream.TotalIn += inputIndex - stream.NextInIndex;
							stream.NextInIndex = inputIndex;
							blocks.WriteIndex = writeIndex;
							return -3;
						}
						// Sub-table link: offsets by the entry value, then indexes with the next
						// entry bits.
						index += tree[(treeOffset + index) * 3 + 2];
						index += bitBuffer & InflateMask[entry];
						entry = tree[(treeOffset + index) * 3];
					}
					entry &= 0xF;
					// The distance extra bits can exceed what is buffered, so the buffer is
					// refilled to that count.
					while (bitCount < entry)
					{
						available--;
						bitBuffer |= (stream.NextIn[inputIndex++] & 0xFF) << bitCount;
						bitCount += 8;
					}
					copyDistance = tree[(treeOffset + index) * 3 + 2] + (bitBuffer & InflateMask[entry]);
					bitBuffer >>= entry;
					bitCount -= entry;
					// Window space is charged for the whole match up front.
					space -= copyCount;
					// The source lies behind the write position with no wrap. The first two bytes
					// are copied separately: byte by byte when the distance is 1, otherwise as one
					// block copy.
					if (writeIndex >= copyDistance)
					{
						copyIndex = writeIndex - copyDistance;
						if (writeIndex - copyIndex > 0 && 2 > writeIndex - copyIndex)
						{
							blocks.Window[writeIndex++] = blocks.Window[copyIndex++];
							copyCount--;
							blocks.Window[writeIndex++] = blocks.Window[copyIndex++];
							copyCount--;
						}
						else
						{
							Buffer.BlockCopy(blocks.Window, copyIndex, blocks.Window, writeIndex, 2);
							writeIndex += 2;
							copyIndex += 2;
							copyCount -= 2;
						}
					}
					else
					{
						// The source wraps: it is brought into range, and if the match runs past
						// the window end, that tail is copied first and copying continues from
						// index 0. E.g. End 32768, writeIndex 5 and distance 20 give source 32753
						// and 15 tail bytes.
						copyIndex = writeIndex - copyDistance;
						do
						{
							copyIndex += blocks.End;
						}
						while (copyIndex < 0);
						entry = blocks.End - copyIndex;
						if (copyCount > entry)
						{
							copyCount -= entry;
							if (writeIndex - copyIndex > 0 && entry > writeIndex - copyIndex)
							{
								do
								{
									blocks.Window[writeIndex++] = blocks.Window[copyIndex++];
								}
								while (--entry != 0);
							}
							else
							{
								Buffer.BlockCopy(blocks.Window, copyIndex, blocks.Window, writeIndex, entry);
								writeIndex += entry;
								copyIndex += entry;
								entry = 0;
							}
							copyIndex = 0;
						}
					}
					// Finishes the match byte by byte when the distance is shorter than the
					// remaining length, so the overlap repeats bytes; otherwise it uses one block
					// copy.
					if (writeIndex - copyIndex > 0 && copyCount > writeIndex - copyIndex)
					{
						do
						{
							blocks.Window[writeIndex++] = blocks.Window[copyIndex++];
						}
						while (--copyCount != 0);
					}
					else
					{
						Buffer.BlockCopy(blocks.Window, copyIndex, blocks.Window, writeIndex, copyCount);
						writeIndex += copyCount;
						copyIndex += copyCount;
						copyCount = 0;
					}
					break;
				}
				// 0x40 with 0x20 is the end of the block and returns 1; 0x40 alone is an invalid
				// literal/length code and returns -3.
				if ((entry & 0x40) != 0)
				{
					if ((entry & 0x20) != 0)
					{
						copyCount = stream.InputAvailable - available;
						copyCount = ((bitCount >> 3 < copyCount) ? (bitCount >> 3) : copyCount);
						available += copyCount;
						inputIndex -= copyCount;
						bitCount -= copyCount << 3;
						blocks.BitBuffer = bitBuffer;
						blocks.BitCount = bitCount;
						stream.InputAvailable = available;
						stream.TotalIn += inputIndex - stream.NextInIndex;
						stream.NextInIndex = inputIndex;
						blocks.WriteIndex = writeIndex;
						return 1;
					}
					stream.Message = StringTable.GetString(1247473543);
					copyCount = stream.InputAvailable - available;
					copyCount = ((bitCount >> 3 < copyCount) ? (bitCount >> 3) : copyCount);
					available += copyCount;
					inputIndex -= copyCount;
					bitCount -= copyCount << 3;
					blocks.BitBuffer = bitBuffer;
					blocks.BitCount = bitCount;
					stream.InputAvailable = available;
					stream.TotalIn += inputIndex - stream.NextInIndex;
					stream.NextInIndex = inputIndex;
					blocks.WriteIndex = writeIndex;
					return -3;
				}
				index += tree[(treeOffset + index) * 3 + 2];
				index += bitBuffer & InflateMask[entry];
				entry = tree[(treeOffset + index) * 3];
				// A literal reached through a sub-table ends this symbol.
				if (entry == 0)
				{
					bitBuffer >>= tree[(treeOffset + index) * 3 + 1];
					bitCount -= tree[(treeOffset + index) * 3 + 1];
					blocks.Window[writeIndex++] = (byte)tree[(treeOffset + index) * 3 + 2];
					space--;
					break;
				}
			}
		}
		while (space >= 258 && available >= 10);
		// Gives back whole bytes still in the bit buffer, but never more than this call consumed,
		// e.g. 19 buffered bits return two bytes and keep 3 bits.
		copyCount = stream.InputAvailable - available;
		copyCount = ((bitCount >> 3 < copyCount) ? (bitCount >> 3) : copyCount);
		available += copyCount;
		inputIndex -= copyCount;
		bitCount -= copyCount << 3;
		blocks.BitBuffer = bitBuffer;
		blocks.BitCount = bitCount;
		stream.InputAvailable = available;
		stream.TotalIn += inputIndex - stream.NextInIndex;
		stream.NextInIndex = inputIndex;
		blocks.WriteIndex = writeIndex;
		return 0;
	}
}
