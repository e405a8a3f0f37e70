/*
 * Decodes the Huffman-coded literal/length and distance symbols of one DEFLATE block into the
 * circular window of a DeflateWindow, reading compressed bytes from a ZlibStream. Init stores the
 * two lookup tables and their bit widths. Process is then called repeatedly and resumes a state
 * machine kept in mode, len, lit, dist, need, get and tree, so it can stop whenever input or
 * window space runs out. While enough space and input remain, Process hands the work to
 * InflateFast, which decodes without per-byte checks. Both methods load the bit buffer, bit count
 * and write position from the window on entry and store them back before every return.
 */
using System;

internal sealed class InflateCodes
{
	/// <summary>
	/// Indexed by a bit count n; the entry is ANDed with the bit buffer to keep its low n bits, so
	/// every count used here must be a valid index.
	/// </summary>
	private static readonly int[] inflateMask;

	/// <summary>
	/// State of Process between calls: 0 start of a symbol, 1 reading a literal/length code, 2 its
	/// extra bits, 3 reading a distance code, 4 its extra bits, 5 copying a match, 6 writing a
	/// literal, 7 block end being flushed, 8 finished, 9 data error; any other value returns -2.
	/// </summary>
	internal int mode;

	/// <summary>
	/// Match length: the table base, plus the extra bits added in mode 2, then counted down while
	/// mode 5 copies.
	/// </summary>
	internal int len;

	/// <summary>
	/// Table being walked and its base entry; each entry is three ints (operation, bits used,
	/// value), which is why every lookup multiplies the index by 3.
	/// </summary>
	internal int[] tree;

	internal int treeIndex;

	/// <summary>
	/// Bits to peek for the next lookup; starts at lbits or dbits and becomes the subtable width
	/// when an entry links to a subtable.
	/// </summary>
	internal int need;

	internal int lit;

	/// <summary>
	/// Count of extra bits to read in modes 2 and 4, taken from the low four bits of the operation.
	/// </summary>
	internal int get;

	internal int dist;

	internal byte lbits;

	internal byte dbits;

	internal int[] ltree;

	internal int ltreeIndex;

	internal int[] dtree;

	internal int dtreeIndex;

	/// <summary>
	/// Must run before Process for each block: mode 0 makes decoding start at a fresh symbol, and
	/// the widths are narrowed to bytes because they only index inflateMask.
	/// </summary>
	internal void Init(int literalBits, int distanceBits, int[] literalTree, int literalTreeIndex, int[] distanceTree, int distanceTreeIndex)
	{
		mode = 0;
		lbits = (byte)literalBits;
		dbits = (byte)distanceBits;
		ltree = literalTree;
		ltreeIndex = literalTreeIndex;
		dtree = distanceTree;
		dtreeIndex = distanceTreeIndex;
		tree = null;
	}

	/// <summary>
	/// Runs the state machine until it must stop and returns what window.csoc gives for the status:
	/// 0 while progressing, 1 at the end-of-block code, -3 for a bad code, -2 for an unknown mode.
	/// If input runs out before any byte is read in this call, the incoming result is passed
	/// through; reading a byte sets it to 0.
	/// </summary>
	internal int Process(DeflateWindow window, int result)
	{
		ZlibStream stream;
		int bitCount, next, bitBuffer, available, write, free;
		int bits = 0;
		int index = 0;
		int exop = 0;
		int source = 0;
		stream = window.csnm;
		next = stream.GetStreamOffset();
		available = stream.GetAvailableBytes();
		bitBuffer = window.csno;
		bitCount = window.csnn;
		write = window.csnt;
		// Free window bytes: when write is behind csns, the gap up to csns less one, so write
		// never reaches it; otherwise everything up to csnr. For example, csnr 32768, csns 100 and
		// write 40 give 59, while write 500 gives 32268.
		free = write < window.csns ? window.csns - write - 1 : window.csnr - write;
		while (true)
		{
			switch (mode)
			{
			case 0:
				// The fast path needs room for the longest DEFLATE match (258 bytes) and enough
				// input that InflateFast can read without checks. Local state is written back
				// before the call and reloaded after it, because InflateFast works on the window
				// and stream fields directly.
				if (free >= 258 && available >= 10)
				{
					window.csno = bitBuffer;
					window.csnn = bitCount;
					stream.SetAvailableBytes(available);
					stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
					stream.SetStreamOffset(next);
					window.csnt = write;
					result = InflateFast(lbits, dbits, ltree, ltreeIndex, dtree, dtreeIndex, window, stream);
					next = stream.GetStreamOffset();
					available = stream.GetAvailableBytes();
					bitBuffer = window.csno;
					bitCount = window.csnn;
					write = window.csnt;
					free = write < window.csns ? window.csns - write - 1 : window.csnr - write;
					// A non-zero result from InflateFast is either 1, meaning end of block, which
					// moves to flush state 7, or an error, which moves to 9.
					if (result != 0)
					{
						mode = result == 1 ? 7 : 9;
						break;
					}
				}
				// Either the fast path was not possible or it stopped at its margins, so the next
				// symbol is decoded step by step, starting with the literal/length table.
				need = lbits;
				tree = ltree;
				treeIndex = ltreeIndex;
				mode = 1;
				break;
			case 1:
				bits = need;
				// Pulls whole bytes into the high end of the bit buffer until need bits are
				// present; with no input left it saves state and returns, and the next call
				// resumes in the same mode.
				for (; bitCount < bits; bitCount += 8)
				{
					if (available != 0)
					{
						result = 0;
					}
					else
					{
						window.csno = bitBuffer;
						window.csnn = bitCount;
						stream.SetAvailableBytes(available);
						stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
						stream.SetStreamOffset(next);
						window.csnt = write;
						return window.csoc(result);
					}
					available--;
					bitBuffer |= (stream.GetStream()[next++] & 0xFF) << bitCount;
				}
				// Peeks need bits to pick the entry; the entry's second int is how many bits the
				// code actually used, and only those are dropped.
				index = (treeIndex + (bitBuffer & inflateMask[bits])) * 3;
				bitBuffer = Utf8Helpers.ShiftRightUnsigned(bitBuffer, tree[index + 1]);
				bitCount -= tree[index + 1];
				exop = tree[index];
				// Operation 0 is a literal byte, bit 0x10 a length base with extra bits, bit 0x40
				// clear a link to a subtable whose width is the operation itself, and 0x20 the
				// end-of-block code; anything else is an invalid code.
				if (exop == 0)
				{
					lit = tree[index + 2];
					mode = 6;
					break;
				}
				if ((exop & 0x10) != 0)
				{
					get = exop & 0xF;
					len = tree[index + 2];
					mode = 2;
					break;
				}
				if ((exop & 0x40) == 0)
				{
					need = exop;
					// The subtable is counted from the current entry's position plus its value;
					// mode stays 1, so the next pass looks the symbol up there.
					treeIndex = index / 3 + tree[index + 2];
					break;
				}
				if ((exop & 0x20) != 0)
				{
					mode = 7;
					break;
				}
				mode = 9;
				// After setting the error text, state is saved and -3 is returned through csoc;
				// mode 9 keeps later calls failing.
				stream.SetHeaderText(ResourceStrings2.GetString(-922975200));
				result = -3;
				window.csno = bitBuffer;
				window.csnn = bitCount;
				stream.SetAvailableBytes(available);
				stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
				stream.SetStreamOffset(next);
				window.csnt = write;
				return window.csoc(result);
			case 2:
				bits = get;
				for (; bitCount < bits; bitCount += 8)
				{
					if (available != 0)
					{
						result = 0;
					}
					else
					{
						window.csno = bitBuffer;
						window.csnn = bitCount;
						stream.SetAvailableBytes(available);
						stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
						stream.SetStreamOffset(next);
						window.csnt = write;
						return window.csoc(result);
					}
					available--;
					bitBuffer |= (stream.GetStream()[next++] & 0xFF) << bitCount;
				}
				// Adds the extra bits to the length base, so base 11 with one extra bit set gives
				// 12, and then switches to the distance table.
				len += bitBuffer & inflateMask[bits];
				bitBuffer >>= bits;
				bitCount -= bits;
				need = dbits;
				tree = dtree;
				treeIndex = dtreeIndex;
				mode = 3;
				break;
			case 3:
				bits = need;
				for (; bitCount < bits; bitCount += 8)
				{
					if (available != 0)
					{
						result = 0;
					}
					else
					{
						window.csno = bitBuffer;
						window.csnn = bitCount;
						stream.SetAvailableBytes(available);
						stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
						stream.SetStreamOffset(next);
						window.csnt = write;
						return window.csoc(result);
					}
					available--;
					bitBuffer |= (stream.GetStream()[next++] & 0xFF) << bitCount;
				}
				// Same lookup as for lengths, except that a distance entry can only be a base with
				// extra bits or a subtable link; anything else is an error.
				index = (treeIndex + (bitBuffer & inflateMask[bits])) * 3;
				bitBuffer >>= tree[index + 1];
				bitCount -= tree[index + 1];
				exop = tree[index];
				if ((exop & 0x10) != 0)
				{
					get = exop & 0xF;
					dist = tree[index + 2];
					mode = 4;
					break;
				}
				if ((exop & 0x40) == 0)
				{
					need = exop;
					treeIndex = index / 3 + tree[index + 2];
					break;
				}
				mode = 9;
				stream.SetHeaderText(ResourceStrings2.GetString(-922975218));
				result = -3;
				window.csno = bitBuffer;
				window.csnn = bitCount;
				stream.SetAvailableBytes(available);
				stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
				stream.SetStreamOffset(next);
				window.csnt = write;
				return window.csoc(result);
			case 4:
				bits = get;
				for (; bitCount < bits; bitCount += 8)
				{
					if (available != 0)
					{
						result = 0;
					}
					else
					{
						window.csno = bitBuffer;
						window.csnn = bitCount;
						stream.SetAvailableBytes(available);
						stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
						stream.SetStreamOffset(next);
						window.csnt = write;
						return window.csoc(result);
					}
					available--;
					bitBuffer |= (stream.GetStream()[next++] & 0xFF) << bitCount;
				}
				// Final distance is the base plus the extra bits; mode 5 then copies len bytes
				// from that far back.
				dist += bitBuffer & inflateMask[bits];
				bitBuffer >>= bits;
				bitCount -= bits;
				mode = 5;
				break;
			case 5:
				// Steps back from write around the circular window: write 10, dist 30 and csnr
				// 32768 give a source of 32748.
				source = write - dist;
				while (source < 0)
				{
					source += window.csnr;
				}
				while (len != 0)
				{
					// With no free space, write is first wrapped to 0 if it sits at csnr and csns
					// is not 0. If space is still zero, window.csoc is called and free is
					// recomputed from the write position it leaves. If that yields nothing either,
					// state is saved and the call returns. len keeps the remaining count, and
					// source is recomputed from write and dist on the next call.
					if (free == 0)
					{
						if (write == window.csnr && window.csns != 0)
						{
							write = 0;
							free = write < window.csns ? window.csns - write - 1 : window.csnr - write;
						}
						if (free == 0)
						{
							window.csnt = write;
							result = window.csoc(result);
							write = window.csnt;
							free = write < window.csns ? window.csns - write - 1 : window.csnr - write;
							if (write == window.csnr && window.csns != 0)
							{
								write = 0;
								free = write < window.csns ? window.csns - write - 1 : window.csnr - write;
							}
							if (free == 0)
							{
								window.csno = bitBuffer;
								window.csnn = bitCount;
								stream.SetAvailableBytes(available);
								stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
								stream.SetStreamOffset(next);
								window.csnt = write;
								return window.csoc(result);
							}
						}
					}
					// Copying byte by byte lets a distance shorter than the length repeat bytes
					// just written: dist 1 with len 4 writes the previous byte four times.
					window.csnq[write++] = window.csnq[source++];
					free--;
					if (source == window.csnr)
					{
						source = 0;
					}
					len--;
				}
				mode = 0;
				break;
			case 6:
				// Applies the same space handling as mode 5 before the single literal byte is
				// stored.
				if (free == 0)
				{
					if (write == window.csnr && window.csns != 0)
					{
						write = 0;
						free = write < window.csns ? window.csns - write - 1 : window.csnr - write;
					}
					if (free == 0)
					{
						window.csnt = write;
						result = window.csoc(result);
						write = window.csnt;
						free = write < window.csns ? window.csns - write - 1 : window.csnr - write;
						if (write == window.csnr && window.csns != 0)
						{
							write = 0;
							free = write < window.csns ? window.csns - write - 1 : window.csnr - write;
						}
						if (free == 0)
						{
							window.csno = bitBuffer;
							window.csnn = bitCount;
							stream.SetAvailableBytes(available);
							stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
							stream.SetStreamOffset(next);
							window.csnt = write;
							return window.csoc(result);
						}
					}
				}
				result = 0;
				window.csnq[write++] = (byte)lit;
				free--;
				mode = 0;
				break;
			case 7:
				// More than 7 buffered bits means a whole byte was read ahead, so it is handed
				// back to the input for whatever follows the block.
				if (bitCount > 7)
				{
					bitCount -= 8;
					available++;
					next--;
				}
				window.csnt = write;
				result = window.csoc(result);
				write = window.csnt;
				// Only when csoc leaves csns equal to csnt does the state move to 8; otherwise the
				// call returns, and mode 7 retries on the next call.
				if (window.csns != window.csnt)
				{
					window.csno = bitBuffer;
					window.csnn = bitCount;
					stream.SetAvailableBytes(available);
					stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
					stream.SetStreamOffset(next);
					window.csnt = write;
					return window.csoc(result);
				}
				mode = 8;
				break;
			case 8:
				// From here on, every call returns 1 through csoc.
				result = 1;
				window.csno = bitBuffer;
				window.csnn = bitCount;
				stream.SetAvailableBytes(available);
				stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
				stream.SetStreamOffset(next);
				window.csnt = write;
				return window.csoc(result);
			case 9:
				// The error state persists, so every later call returns -3.
				result = -3;
				window.csno = bitBuffer;
				window.csnn = bitCount;
				stream.SetAvailableBytes(available);
				stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
				stream.SetStreamOffset(next);
				window.csnt = write;
				return window.csoc(result);
			default:
				result = -2;
				window.csno = bitBuffer;
				window.csnn = bitCount;
				stream.SetAvailableBytes(available);
				stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
				stream.SetStreamOffset(next);
				window.csnt = write;
				return window.csoc(result);
			}
		}
	}

	/// <summary>
	/// Decodes symbols straight into window.csnq while at least 258 bytes of space and 10 input
	/// bytes remain, so reads and writes need no per-symbol bounds checks. It returns 0 when those
	/// margins run out, 1 at the end-of-block code and -3 for an invalid code. In each case it
	/// first stores the bit buffer, bit count, write position and stream position back.
	/// </summary>
	internal static int InflateFast(int literalBits, int distanceBits, int[] literalTree, int literalTreeIndex, int[] distanceTree, int distanceTreeIndex, DeflateWindow window, ZlibStream stream)
	{
		int next = stream.GetStreamOffset();
		int available = stream.GetAvailableBytes();
		int bitBuffer = window.csno;
		int bitCount = window.csnn;
		int write = window.csnt;
		int free = write < window.csns ? window.csns - write - 1 : window.csnr - write;
		int literalMask = inflateMask[literalBits];
		int distanceMask = inflateMask[distanceBits];
		int index;
		int tableIndex;
		int tableBase;
		int exop;
		int length;
		int distance;
		int source;
		int count;
		int[] table;
		byte[] buffer;
		do
		{
			// Tops the buffer up to at least 20 bits, enough for a length code and its extra bits
			// without another read.
			while (bitCount < 20)
			{
				available--;
				bitBuffer |= (stream.GetStream()[next++] & 0xFF) << bitCount;
				bitCount += 8;
			}
			tableIndex = bitBuffer & literalMask;
			table = literalTree;
			tableBase = literalTreeIndex;
			index = (tableBase + tableIndex) * 3;
			exop = table[index];
			if (exop == 0)
			{
				bitBuffer >>= table[index + 1];
				bitCount -= table[index + 1];
				window.csnq[write++] = (byte)table[index + 2];
				free--;
			}
			else
			{
				while (true)
				{
					bitBuffer >>= table[index + 1];
					bitCount -= table[index + 1];
					if ((exop & 0x10) != 0)
					{
						// Length is the base plus exop extra bits, so base 35 with three extra
						// bits 101 gives 40.
						exop &= 0xF;
						length = table[index + 2] + (bitBuffer & inflateMask[exop]);
						bitBuffer >>= exop;
						bitCount -= exop;
						// 15 bits cover a distance code; its extra bits are fetched separately
						// below if still short.
						while (bitCount < 15)
						{
							available--;
							bitBuffer |= (stream.GetStream()[next++] & 0xFF) << bitCount;
							bitCount += 8;
						}
						tableIndex = bitBuffer & distanceMask;
						table = distanceTree;
						tableBase = distanceTreeIndex;
						index = (tableBase + tableIndex) * 3;
						exop = table[index];
						while (true)
						{
							bitBuffer >>= table[index + 1];
							bitCount -= table[index + 1];
							if ((exop & 0x10) != 0)
							{
								exop &= 0xF;
								while (bitCount < exop)
								{
									available--;
									bitBuffer |= (stream.GetStream()[next++] & 0xFF) << bitCount;
									bitCount += 8;
								}
								distance = table[index + 2] + (bitBuffer & inflateMask[exop]);
								bitBuffer >>= exop;
								bitCount -= exop;
								buffer = window.csnq;
								// Space for the whole match is charged up front; the loop
								// condition guarantees at least 258 free bytes.
								free -= length;
								// When the match lies behind write without wrapping, its first two
								// bytes are copied apart (byte by byte when the distance is 1) and
								// the rest follows below.
								if (write >= distance)
								{
									source = write - distance;
									if (write - source > 0 && 2 > write - source)
									{
										buffer[write++] = buffer[source++];
										buffer[write++] = buffer[source++];
										length -= 2;
									}
									else
									{
										Array.Copy(buffer, source, buffer, write, 2);
										write += 2;
										source += 2;
										length -= 2;
									}
								}
								else
								{
									// When the match starts before the window start, source wraps
									// toward csnr. If the match runs past csnr, the part up to
									// csnr is copied first, with exop reused as that count, and
									// source restarts at 0.
									source = write - distance;
									do
									{
										source += window.csnr;
									}
									while (source < 0);
									exop = window.csnr - source;
									if (length > exop)
									{
										length -= exop;
										if (write - source > 0 && exop > write - source)
										{
											do
											{
												buffer[write++] = buffer[source++];
											}
											while (--exop != 0);
										}
										else
										{
											Array.Copy(buffer, source, buffer, write, exop);
											write += exop;
											source += exop;
											exop = 0;
										}
										source = 0;
									}
								}
								// Array.Copy copies as if through a temporary buffer, so when the
								// distance is shorter than the remaining length the byte loop is
								// used instead, to repeat freshly written bytes.
								if (write - source > 0 && length > write - source)
								{
									do
									{
										buffer[write++] = buffer[source++];
									}
									while (--length != 0);
								}
								else
								{
									Array.Copy(buffer, source, buffer, write, length);
									write += length;
								}
								break;
							}
							// Distance entries can only be bases or subtable links, so 0x40 here
							// marks an invalid distance code.
							if ((exop & 0x40) != 0)
							{
								stream.SetHeaderText(ResourceStrings2.GetString(-922975218));
								// Hands back whole unused bytes from the bit buffer, but never
								// more than were read in this call: 19 bits left after 5 bytes
								// read returns 2 bytes and keeps 3 bits.
								count = stream.GetAvailableBytes() - available;
								count = bitCount >> 3 < count ? bitCount >> 3 : count;
								available += count;
								next -= count;
								bitCount -= count << 3;
								window.csno = bitBuffer;
								window.csnn = bitCount;
								stream.SetAvailableBytes(available);
								stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
								stream.SetStreamOffset(next);
								window.csnt = write;
								return -3;
							}
							// Subtable step: the link's value plus the bits that the new width
							// selects, after the bits of the link entry were dropped at the top of
							// the loop.
							tableIndex += table[index + 2];
							tableIndex += bitBuffer & inflateMask[exop];
							index = (tableBase + tableIndex) * 3;
							exop = table[index];
						}
						break;
					}
					if ((exop & 0x40) != 0)
					{
						// Bit 0x20 with 0x40 marks the end-of-block code.
						if ((exop & 0x20) != 0)
						{
							count = stream.GetAvailableBytes() - available;
							count = bitCount >> 3 < count ? bitCount >> 3 : count;
							available += count;
							next -= count;
							bitCount -= count << 3;
							window.csno = bitBuffer;
							window.csnn = bitCount;
							stream.SetAvailableBytes(available);
							stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
							stream.SetStreamOffset(next);
							window.csnt = write;
							return 1;
						}
						stream.SetHeaderText(ResourceStrings2.GetString(-922975200));
						count = stream.GetAvailableBytes() - available;
						count = bitCount >> 3 < count ? bitCount >> 3 : count;
						available += count;
						next -= count;
						bitCount -= count << 3;
						window.csno = bitBuffer;
						window.csnn = bitCount;
						stream.SetAvailableBytes(available);
						stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
						stream.SetStreamOffset(next);
						window.csnt = write;
						return -3;
					}
					tableIndex += table[index + 2];
					tableIndex += bitBuffer & inflateMask[exop];
					index = (tableBase + tableIndex) * 3;
					exop = table[index];
					// A literal reached through a subtable ends this symbol.
					if (exop == 0)
					{
						bitBuffer >>= table[index + 1];
						bitCount -= table[index + 1];
						window.csnq[write++] = (byte)table[index + 2];
						free--;
						break;
					}
				}
			}
		}
		while (free >= 258 && available >= 10);
		// With the margins used up, the same byte give-back as on the other exits runs before
		// state is saved and 0 is returned.
		count = stream.GetAvailableBytes() - available;
		count = bitCount >> 3 < count ? bitCount >> 3 : count;
		available += count;
		next -= count;
		bitCount -= count << 3;
		window.csno = bitBuffer;
		window.csnn = bitCount;
		stream.SetAvailableBytes(available);
		stream.SetTotalIn(stream.GetTotalIn() + (next - stream.GetStreamOffset()));
		stream.SetStreamOffset(next);
		window.csnt = write;
		return 0;
	}
}
