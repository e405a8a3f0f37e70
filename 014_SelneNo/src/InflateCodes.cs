/*
 * Decodes literal and length/distance codes from compressed input into a circular output window.
 * Process is a resumable state machine: Mode and the other fields keep its place, so it can return
 * when input runs out or the window fills, then continue on the next call. When at least 258
 * window bytes and 10 input bytes are free, it hands off to InflateFast, which skips per-byte
 * bounds checks. Both methods copy cursors into locals and write them back through Store before
 * returning.
 */
using System;

internal sealed class InflateCodes
{
	/// <summary>
	/// Masks[n] keeps the low n bits of the bit buffer; for example, Masks[5] is 31.
	/// </summary>
	private static readonly int[] Masks = new int[] { 0, 1, 3, 7, 15, 31, 63, 127, 255, 511, 1023, 2047, 4095, 8191, 16383, 32767, 65535 };

	/// <summary>
	/// Mode values in Process: 0 starts a code, 1 does the literal/length lookup and 2 reads the
	/// length extra bits. 3 does the distance lookup, 4 reads the distance extra bits, 5 copies a
	/// match and 6 writes a literal. 7 flushes at end of block, 8 is done and 9 is error.
	/// </summary>
	internal int Mode;

	internal int Length;

	/// <summary>
	/// Table being walked, starting at TreeIndex. Each entry is three ints: flags, the bits the
	/// code uses, and a value (a literal, a base length or distance, or a sub-table offset).
	/// </summary>
	internal int[] Tree;

	internal int TreeIndex;

	internal int Need;

	internal int Literal;

	internal int ExtraBits;

	internal int Distance;

	internal byte LiteralBits;

	internal byte DistanceBits;

	internal int[] LiteralTree;

	internal int LiteralIndex;

	internal int[] DistanceTree;

	internal int DistanceIndex;

	internal InflateCodes()
	{
	}

	internal void Init(int literalBits, int distanceBits, int[] literalTree, int literalIndex, int[] distanceTree, int distanceIndex)
	{
		Mode = 0;
		LiteralBits = (byte)literalBits;
		DistanceBits = (byte)distanceBits;
		LiteralTree = literalTree;
		LiteralIndex = literalIndex;
		DistanceTree = distanceTree;
		DistanceIndex = distanceIndex;
		Tree = null;
	}

	internal int Process(InflateStream stream, int result)
	{
		CompressionStream3 source = stream.Source;
		int offset = source.GetOffset();
		int available = source.GetAvailable();
		int bitBuffer = stream.BitBuffer;
		int bitCount = stream.BitCount;
		int position = stream.WritePosition;
		int space = GetSpace(stream, position);
		int need;
		int index;
		int entry;
		int from;

		while (true)
		{
			switch (Mode)
			{
				case 0:
					// InflateFast checks neither input nor space per byte, so it runs only with
					// room for 258 output bytes and 10 input bytes. Locals are stored before the
					// call and reloaded after it, because it works from the stream fields.
					if (space >= 258 && available >= 10)
					{
						Store(stream, source, bitBuffer, bitCount, available, offset, position);
						result = InflateFast(LiteralBits, DistanceBits, LiteralTree, LiteralIndex, DistanceTree, DistanceIndex, stream, source);
						offset = source.GetOffset();
						available = source.GetAvailable();
						bitBuffer = stream.BitBuffer;
						bitCount = stream.BitCount;
						position = stream.WritePosition;
						space = GetSpace(stream, position);
						if (result != 0)
						{
							// A fast-path result of 1 means end of block, and any other nonzero
							// value is an error. The break leaves the switch and skips the setup
							// below.
							Mode = result == 1 ? 7 : 9;
							break;
						}
					}
					Need = LiteralBits;
					Tree = LiteralTree;
					TreeIndex = LiteralIndex;
					Mode = 1;
					break;

				case 1:
					need = Need;
					// Out of input: save state and return with Mode unchanged, so the next call
					// repeats this lookup.
					if (!NeedBits(need, source, ref bitBuffer, ref bitCount, ref available, ref offset, ref result))
					{
						return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);
					}
					// Example: TreeIndex 0, Need 9 and low bits 419 select entry 419, whose three
					// ints start at 1257.
					index = (TreeIndex + (bitBuffer & Masks[need])) * 3;
					bitBuffer = ByteHelpers.UnsignedShiftRight(bitBuffer, Tree[index + 1]);
					bitCount -= Tree[index + 1];
					entry = Tree[index];
					// Flags 0 mean a literal. Bit 16 marks a base length whose low four bits count
					// its extra bits. Bit 64 clear marks a sub-table link, and bit 32 marks end of
					// block. Anything else is an invalid code.
					if (entry == 0)
					{
						Literal = Tree[index + 2];
						Mode = 6;
						break;
					}
					if ((entry & 16) != 0)
					{
						ExtraBits = entry & 15;
						Length = Tree[index + 2];
						Mode = 2;
						break;
					}
					if ((entry & 64) == 0)
					{
						Need = entry;
						TreeIndex = index / 3 + Tree[index + 2];
						break;
					}
					if ((entry & 32) != 0)
					{
						Mode = 7;
						break;
					}
					Mode = 9;
					source.SetLabel(StringTable.GetString(1523547778));
					result = -3;
					return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);

				case 2:
					need = ExtraBits;
					if (!NeedBits(need, source, ref bitBuffer, ref bitCount, ref available, ref offset, ref result))
					{
						return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);
					}
					Length += bitBuffer & Masks[need];
					bitBuffer >>= need;
					bitCount -= need;
					Need = DistanceBits;
					Tree = DistanceTree;
					TreeIndex = DistanceIndex;
					Mode = 3;
					break;

				case 3:
					need = Need;
					if (!NeedBits(need, source, ref bitBuffer, ref bitCount, ref available, ref offset, ref result))
					{
						return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);
					}
					index = (TreeIndex + (bitBuffer & Masks[need])) * 3;
					bitBuffer >>= Tree[index + 1];
					bitCount -= Tree[index + 1];
					entry = Tree[index];
					if ((entry & 16) != 0)
					{
						ExtraBits = entry & 15;
						Distance = Tree[index + 2];
						Mode = 4;
						break;
					}
					if ((entry & 64) == 0)
					{
						Need = entry;
						TreeIndex = index / 3 + Tree[index + 2];
						break;
					}
					Mode = 9;
					source.SetLabel(StringTable.GetString(1523546476));
					result = -3;
					return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);

				case 4:
					need = ExtraBits;
					if (!NeedBits(need, source, ref bitBuffer, ref bitCount, ref available, ref offset, ref result))
					{
						return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);
					}
					Distance += bitBuffer & Masks[need];
					bitBuffer >>= need;
					bitCount -= need;
					Mode = 5;
					break;

				case 5:
					// The window is circular: with position 10, Distance 30 and End 32768, from
					// becomes 32748.
					from = position - Distance;
					while (from < 0)
					{
						from += stream.End;
					}
					// Copying byte by byte lets an overlapping match repeat recent output:
					// Distance 1 with Length 5 writes the previous byte five times. If the window
					// fills, Length keeps the remainder and from is recomputed on resume.
					while (Length != 0)
					{
						if (space == 0 && !MakeRoom(stream, ref position, ref space, ref result))
						{
							return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);
						}
						stream.Window[position++] = stream.Window[from++];
						space--;
						if (from == stream.End)
						{
							from = 0;
						}
						Length--;
					}
					Mode = 0;
					break;

				case 6:
					if (space == 0 && !MakeRoom(stream, ref position, ref space, ref result))
					{
						return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);
					}
					result = 0;
					stream.Window[position++] = (byte)Literal;
					space--;
					Mode = 0;
					break;

				case 7:
					if (bitCount > 7)
					{
						bitCount -= 8;
						available++;
						offset--;
					}
					stream.WritePosition = position;
					result = stream.Flush(result);
					position = stream.WritePosition;
					// Stay in state 7 until the flush has drained the window, and only then report
					// 1.
					if (stream.ReadPosition != stream.WritePosition)
					{
						return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);
					}
					Mode = 8;
					break;

				case 8:
					result = 1;
					return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);

				case 9:
					result = -3;
					return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);

				default:
					result = -2;
					return Leave(stream, source, bitBuffer, bitCount, available, offset, position, result);
			}
		}
	}

	/// <summary>
	/// Relies on the caller's 258/10 guarantee and rechecks it after each symbol. Returns 0 when
	/// the guard fails, 1 at end of block and -3 on an invalid code, each through Finish.
	/// </summary>
	internal static int InflateFast(int literalBits, int distanceBits, int[] literalTree, int literalIndex, int[] distanceTree, int distanceIndex, InflateStream stream, CompressionStream3 source)
	{
		int offset = source.GetOffset();
		int available = source.GetAvailable();
		int bitBuffer = stream.BitBuffer;
		int bitCount = stream.BitCount;
		int position = stream.WritePosition;
		int space = GetSpace(stream, position);
		int literalMask = Masks[literalBits];
		int distanceMask = Masks[distanceBits];
		int[] tree;
		int treeIndex;
		int code;
		int index;
		int entry;
		int length;
		int distance;
		int from;
		byte[] window;

		do
		{
			for (; bitCount < 20; bitCount += 8)
			{
				available--;
				bitBuffer |= (source.GetStream()[offset++] & 255) << bitCount;
			}

			code = bitBuffer & literalMask;
			tree = literalTree;
			treeIndex = literalIndex;
			index = (treeIndex + code) * 3;
			entry = tree[index];
			if (entry == 0)
			{
				bitBuffer >>= tree[index + 1];
				bitCount -= tree[index + 1];
				stream.Window[position++] = (byte)tree[index + 2];
				space--;
				continue;
			}

			while (true)
			{
				bitBuffer >>= tree[index + 1];
				bitCount -= tree[index + 1];
				if ((entry & 16) != 0)
				{
					entry &= 15;
					length = tree[index + 2] + (bitBuffer & Masks[entry]);
					bitBuffer >>= entry;
					bitCount -= entry;
					for (; bitCount < 15; bitCount += 8)
					{
						available--;
						bitBuffer |= (source.GetStream()[offset++] & 255) << bitCount;
					}

					code = bitBuffer & distanceMask;
					tree = distanceTree;
					treeIndex = distanceIndex;
					index = (treeIndex + code) * 3;
					entry = tree[index];
					while (true)
					{
						bitBuffer >>= tree[index + 1];
						bitCount -= tree[index + 1];
						if ((entry & 16) != 0)
						{
							break;
						}
						if ((entry & 64) != 0)
						{
							source.SetLabel(StringTable.GetString(1523546476));
							return Finish(stream, source, bitBuffer, bitCount, available, offset, position, -3);
						}
						code += tree[index + 2];
						code += bitBuffer & Masks[entry];
						index = (treeIndex + code) * 3;
						entry = tree[index];
					}

					entry &= 15;
					for (; bitCount < entry; bitCount += 8)
					{
						available--;
						bitBuffer |= (source.GetStream()[offset++] & 255) << bitCount;
					}
					distance = tree[index + 2] + (bitBuffer & Masks[entry]);
					bitBuffer >>= entry;
					bitCount -= entry;

					window = stream.Window;
					space -= length;
					if (position >= distance)
					{
						from = position - distance;
						// Array.Copy treats overlapping ranges as if the source were copied first.
						// That would break a match whose distance is below the count, so such
						// copies go byte by byte; here that case is distance 1.
						if (position - from > 0 && 2 > position - from)
						{
							window[position++] = window[from++];
							window[position++] = window[from++];
						}
						else
						{
							Array.Copy(window, from, window, position, 2);
							position += 2;
							from += 2;
						}
						length -= 2;
					}
					else
					{
						// The source lies before index 0, so it is wrapped. If the match runs past
						// End, that tail is copied first and copying continues from index 0.
						from = position - distance;
						do
						{
							from += stream.End;
						}
						while (from < 0);
						entry = stream.End - from;
						if (length > entry)
						{
							length -= entry;
							if (position - from > 0 && entry > position - from)
							{
								do
								{
									window[position++] = window[from++];
								}
								while (--entry != 0);
							}
							else
							{
								Array.Copy(window, from, window, position, entry);
								position += entry;
							}
							from = 0;
						}
					}

					if (position - from > 0 && length > position - from)
					{
						do
						{
							window[position++] = window[from++];
						}
						while (--length != 0);
					}
					else
					{
						Array.Copy(window, from, window, position, length);
						position += length;
					}
					break;
				}

				if ((entry & 64) != 0)
				{
					if ((entry & 32) != 0)
					{
						return Finish(stream, source, bitBuffer, bitCount, available, offset, position, 1);
					}
					source.SetLabel(StringTable.GetString(1523547778));
					return Finish(stream, source, bitBuffer, bitCount, available, offset, position, -3);
				}

				code += tree[index + 2];
				code += bitBuffer & Masks[entry];
				index = (treeIndex + code) * 3;
				entry = tree[index];
				if (entry == 0)
				{
					bitBuffer >>= tree[index + 1];
					bitCount -= tree[index + 1];
					stream.Window[position++] = (byte)tree[index + 2];
					space--;
					break;
				}
			}
		}
		while (space >= 258 && available >= 10);

		return Finish(stream, source, bitBuffer, bitCount, available, offset, position, 0);
	}

	/// <summary>
	/// Returns the contiguous free bytes from position: up to one before ReadPosition when behind
	/// the reader, otherwise up to End. Example: with End 32768 and ReadPosition 100, position 40
	/// gives 59 and position 200 gives 32568.
	/// </summary>
	private static int GetSpace(InflateStream stream, int position)
	{
		return position < stream.ReadPosition ? stream.ReadPosition - position - 1 : stream.End - position;
	}

	/// <summary>
	/// Appends whole input bytes above the buffered bits until need bits are present, and returns
	/// false when input runs out. Consuming a byte sets result to 0.
	/// </summary>
	private static bool NeedBits(int need, CompressionStream3 source, ref int bitBuffer, ref int bitCount, ref int available, ref int offset, ref int result)
	{
		for (; bitCount < need; bitCount += 8)
		{
			if (available == 0)
			{
				return false;
			}
			result = 0;
			available--;
			bitBuffer |= (source.GetStream()[offset++] & 255) << bitCount;
		}
		return true;
	}

	/// <summary>
	/// Wraps to 0 at End once the reader has left 0. If the window is still full, flushes output to
	/// move the reader and tries again; false means it is still full.
	/// </summary>
	private static bool MakeRoom(InflateStream stream, ref int position, ref int space, ref int result)
	{
		if (position == stream.End && stream.ReadPosition != 0)
		{
			position = 0;
			space = GetSpace(stream, position);
		}
		if (space != 0)
		{
			return true;
		}
		stream.WritePosition = position;
		result = stream.Flush(result);
		position = stream.WritePosition;
		space = GetSpace(stream, position);
		if (position == stream.End && stream.ReadPosition != 0)
		{
			position = 0;
			space = GetSpace(stream, position);
		}
		return space != 0;
	}

	/// <summary>
	/// TotalRead grows by the bytes consumed since the last store, so it is updated before
	/// SetOffset.
	/// </summary>
	private static void Store(InflateStream stream, CompressionStream3 source, int bitBuffer, int bitCount, int available, int offset, int position)
	{
		stream.BitBuffer = bitBuffer;
		stream.BitCount = bitCount;
		source.SetAvailable(available);
		source.SetTotalRead(source.GetTotalRead() + (offset - source.GetOffset()));
		source.SetOffset(offset);
		stream.WritePosition = position;
	}

	private static int Leave(InflateStream stream, CompressionStream3 source, int bitBuffer, int bitCount, int available, int offset, int position, int result)
	{
		Store(stream, source, bitBuffer, bitCount, available, offset, position);
		return stream.Flush(result);
	}

	/// <summary>
	/// Returns whole bytes the fast loop buffered but did not use, capped at the bytes read in this
	/// call. For example, 6 bytes read with bitCount 19 returns 2, leaving bitCount 3. Store runs
	/// last so that GetAvailable still holds the entry count.
	/// </summary>
	private static int Finish(InflateStream stream, CompressionStream3 source, int bitBuffer, int bitCount, int available, int offset, int position, int result)
	{
		int unused = source.GetAvailable() - available;
		unused = bitCount >> 3 < unused ? bitCount >> 3 : unused;
		available += unused;
		offset -= unused;
		bitCount -= unused << 3;
		Store(stream, source, bitBuffer, bitCount, available, offset, position);
		return result;
	}
}
