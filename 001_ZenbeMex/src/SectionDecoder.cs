/*
 * Parses a stream of 16-bit markers, each with a length-prefixed body, into decoding parameters.
 * The constructor checks the leading marker. It then loops DispatchBlock, which copies each body
 * into blockData under a string key and sets a bit in stateFlags, until the end marker sets bit
 * 0x40. LoadMainBlocks then parses the stored bodies in a fixed order with big-endian readers,
 * filling DecoderContext records and the defaults and per-channel entries of tableSet. Per-tile
 * bodies follow the same path through DispatchBlockAt and LoadBlocksFor, and ResetState clears the
 * counters. GetChannelStream splits the collected packed header data into one stream per channel.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SectionDecoder
{
	/// <summary>
	/// Bit set with one bit per marker kind seen, for example 1 for the first main marker and 0x40
	/// for the end marker. The Load methods parse a kind only when its bit is set. ResetState keeps
	/// only bits 0x20 and 0x4000.
	/// </summary>
	private int stateFlags;

	/// <summary>
	/// Number of stored bodies for the repeatable marker -173. The count is appended to the
	/// blockData key as a suffix, and the Load loops use it as their bound.
	/// </summary>
	private int symbolHeaderCount;

	private int scaleEntryCount;

	private int rawChunkCount;

	private int regionCount;

	/// <summary>
	/// Count of packed main headers seen by DispatchBlock. A nonzero value sizes packedHeaders,
	/// turns on RecordDeferredIndex and chooses the packed-main path in GetChannelStream.
	/// ResetState does not clear it.
	/// </summary>
	private int packedHeaderCount;

	private DecoderContext context;

	/// <summary>
	/// For each tile, one counter per part of packed tile headers. DispatchBlockAt increments the
	/// counters, and LoadBlocksFor and GetChannelStream read them back as loop bounds.
	/// </summary>
	private int[][] packedTileCounts;

	/// <summary>
	/// Raw marker bodies keyed by marker kind plus a running index. Each body still begins with its
	/// own two-byte length. The field is set to null after each Load pass and created again on the
	/// next dispatch.
	/// </summary>
	private Dictionary<string, byte[]> blockData;

	/// <summary>
	/// Copied from the frame header and limited to 1..16384. It bounds every per-symbol index, and
	/// it decides whether those indices are read as one byte or two.
	/// </summary>
	private int symbolCount;

	private string description = string.Empty;

	/// <summary>
	/// Tri-state: -1 until the first block header is read, then 0 or 1 from style bit 8. Every
	/// later block header, main or tile, must match it or an ArgumentException is thrown.
	/// secondFlag does the same for bit 16.
	/// </summary>
	private int firstFlag = -1;

	private int secondFlag = -1;

	/// <summary>
	/// Created by ReadFrameHeader. Every other Read method writes into it, so the frame header has
	/// to be parsed first.
	/// </summary>
	private FormatSet2 tableSet;

	internal bool IsInterleaved;

	/// <summary>
	/// Stream position at the moment the constructor starts, before the first marker is read.
	/// </summary>
	public int HeaderLength;

	/// <summary>
	/// Channel targets in the order they were recorded. GetChannelStream gives the n-th
	/// length-prefixed piece of packed data to the n-th entry.
	/// </summary>
	private List<int> deferredIndices;

	private byte[][] packedHeaders;

	private byte[][][][] packedTileHeaders;

	/// <summary>
	/// Per-channel cache that GetChannelStream builds on its first call.
	/// </summary>
	private MemoryStream[] channelStreams;

	private int channelCount;

	/// <summary>
	/// Part count per tile. It is assigned from outside and must be set before DispatchBlockAt or
	/// ReadPackedTileHeader sees a packed tile marker.
	/// </summary>
	public int[] GroupCounts;

	/// <summary>
	/// Registered with the config under key 'H' by the constructor, and returned as-is by
	/// GetLookupTables.
	/// </summary>
	private static readonly string[][] parameterInfo;

	public int GetFrameCount()
	{
		return context.FrameInfo.GetFrameCount();
	}

	public int GetPacketCount()
	{
		return context.FrameInfo.GetPacketCount();
	}

	/// <summary>
	/// Frame width minus the horizontal offset. For example, Width 1000 and OffsetX 200 give 800.
	/// </summary>
	public int GetVisibleWidth()
	{
		return context.FrameInfo.Width - context.FrameInfo.OffsetX;
	}

	public int GetVisibleHeight()
	{
		return context.FrameInfo.Height - context.FrameInfo.OffsetY;
	}

	public int GetOffsetX()
	{
		return context.FrameInfo.OffsetX;
	}

	public int GetOffsetY()
	{
		return context.FrameInfo.OffsetY;
	}

	public int GetSourceWidth()
	{
		return context.FrameInfo.SourceWidth;
	}

	public int GetSourceHeight()
	{
		return context.FrameInfo.SourceHeight;
	}

	public int GetSymbolCount()
	{
		return symbolCount;
	}

	public int GetFirstFlag()
	{
		return firstFlag;
	}

	public int GetSecondFlag()
	{
		return secondFlag;
	}

	public FormatSet2 GetTableSet()
	{
		return tableSet;
	}

	public static string[][] GetLookupTables()
	{
		return parameterInfo;
	}

	public int GetChannelCount()
	{
		return channelCount;
	}

	/// <summary>
	/// Ignored when no packed main headers were seen. Otherwise the index is appended to
	/// deferredIndices, and that list only exists after ReadPackedHeader has run.
	/// </summary>
	public void RecordDeferredIndex(int index)
	{
		if (packedHeaderCount != 0)
		{
			deferredIndices.Add(index);
		}
	}

	public int GetStateFlags()
	{
		return stateFlags;
	}

	/// <summary>
	/// Reads the whole main header: it checks the start marker, dispatches markers until the end
	/// marker, then parses what was collected.
	/// </summary>
	public SectionDecoder(IBinaryStream stream, ConfigStore config, DecoderContext decoderContext)
	{
		context = decoderContext;
		config.RegisterOptions('H', ConfigStore.BuildOptionTable(parameterInfo));
		HeaderLength = stream.GetPosition();
		// The first 16-bit value must be -177. Any other value throws before any state is touched.
		if (stream.ReadInt16() != -177)
		{
			throw new DecodeException(StringTable2.Lookup(-2076491876));
		}
		// With stateFlags at 0, DispatchBlock insists that the next marker is -175.
		stateFlags = 0;
		do
		{
			DispatchBlock(stream.ReadInt16(), stream);
		}
		while ((stateFlags & 0x40) == 0);
		// The end marker -112 is returned from DispatchBlock before any length is read. Stepping
		// back two bytes leaves the stream positioned on that marker for the next reader.
		stream.SetPosition(stream.GetPosition() - 2);
		LoadMainBlocks();
	}

	/// <summary>
	/// Writes the frame origin into the given point and returns it, which avoids an allocation. A
	/// new point is created only when null is passed.
	/// </summary>
	public GridPoint2 FillBounds(GridPoint2 point)
	{
		if (point != null)
		{
			point.X = context.FrameInfo.OriginX;
			point.Y = context.FrameInfo.OriginY;
			return point;
		}
		return new GridPoint2(context.FrameInfo.OriginX, context.FrameInfo.OriginY);
	}

	public bool IsSupported(int index)
	{
		return context.FrameInfo.IsSupported(index);
	}

	public int GetLayerValue(int index)
	{
		return context.FrameInfo.GetLayerValue(index);
	}

	/// <summary>
	/// No bounds check is made here. The index must be below symbolCount, because ReadFrameHeader
	/// sizes SlotIndices and SlotOffsets to that count.
	/// </summary>
	public int GetSlotIndex(int index)
	{
		return context.FrameInfo.SlotIndices[index];
	}

	public int GetSlotOffset(int index)
	{
		return context.FrameInfo.SlotOffsets[index];
	}

	public MappedSurface CreateReader(IGraphicsContext graphics, int[] values, FormatSet2 formats)
	{
		return new BitReaderImpl(graphics, values, formats);
	}

	/// <summary>
	/// Reads through tableSet.Shadow, the object that the block and symbol headers fill with
	/// precinct size lists.
	/// </summary>
	public int GetDecodedValue(int tile, int component, int level)
	{
		return tableSet.Shadow.GetValue(tile, component, level);
	}

	public int GetDecodedCount(int tile, int component, int level)
	{
		return tableSet.Shadow.GetCount(tile, component, level);
	}

	public bool GetInterleaveFlag()
	{
		return IsInterleaved;
	}

	/// <summary>
	/// Stores the filter id byte in filterIds[0] before validating it, so the header keeps the id
	/// even when this throws. Ids of 128 and above throw NotImplementedException, 0 and 1 select
	/// the two filter types, and the rest throw DecodeException.
	/// </summary>
	private LayoutMetricsProvider ReadFilter(BinaryReader reader, int[] filterIds)
	{
		filterIds[0] = reader.ReadByte();
		int filterId = filterIds[0];
		if (filterId >= 128)
		{
			throw new NotImplementedException(StringTable2.Lookup(-2076491820));
		}
		switch (filterId)
		{
		case 0:
			return new NullCodec();
		case 1:
			return new LiftingWavelet2();
		default:
			throw new DecodeException(StringTable2.Lookup(-2076491799));
		}
	}

	/// <summary>
	/// Only logs at level 2 when unread bytes remain in a body; it never throws, so trailing bytes
	/// are ignored.
	/// </summary>
	public void VerifyStreamEnd(BinaryReader reader, string name)
	{
		if (reader.BaseStream.Length - reader.BaseStream.Position != 0L)
		{
			Logger2.GetInstance().Log(2, name + StringTable2.Lookup(-2076492245));
		}
	}

	/// <summary>
	/// The layout is Length, Capabilities, six int32 size, offset and source-size fields, origin X
	/// and Y, the symbol count, then three bytes per symbol. That comes to 38 + 3n bytes, so 3
	/// symbols take 47. The header becomes context.FrameInfo before any field is read.
	/// </summary>
	private void ReadFrameHeader(BinaryReader reader)
	{
		DecoderContext.FrameHeader header = context.NewFrameHeader();
		context.FrameInfo = header;
		header.Length = reader.ReadUInt16();
		header.Capabilities = reader.ReadUInt16();
		// Capabilities above 2 are rejected.
		if (header.Capabilities > 2)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076492220));
		}
		header.Width = reader.ReadInt32();
		header.Height = reader.ReadInt32();
		if (header.Width <= 0 || header.Height <= 0)
		{
			throw new IOException(StringTable2.Lookup(-2076492154));
		}
		header.OffsetX = reader.ReadInt32();
		header.OffsetY = reader.ReadInt32();
		if (header.OffsetX < 0 || header.OffsetY < 0)
		{
			throw new IOException(StringTable2.Lookup(-2076492057));
		}
		header.SourceWidth = reader.ReadInt32();
		header.SourceHeight = reader.ReadInt32();
		if (header.SourceWidth <= 0 || header.SourceHeight <= 0)
		{
			throw new IOException(StringTable2.Lookup(-2076495533));
		}
		header.OriginX = reader.ReadInt32();
		header.OriginY = reader.ReadInt32();
		if (header.OriginX < 0 || header.OriginY < 0)
		{
			throw new IOException(StringTable2.Lookup(-2076495440));
		}
		// Stored both in the header and in the field, because the later Read methods take index
		// widths and bounds from the field.
		symbolCount = (header.SymbolCount = reader.ReadUInt16());
		if (symbolCount < 1 || symbolCount > 16384)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076495845) + symbolCount);
		}
		header.Depths = new int[symbolCount];
		header.SlotIndices = new int[symbolCount];
		header.SlotOffsets = new int[symbolCount];
		for (int i = 0; i < symbolCount; i++)
		{
			header.Depths[i] = reader.ReadByte();
			header.SlotIndices[i] = reader.ReadByte();
			header.SlotOffsets[i] = reader.ReadByte();
		}
		VerifyStreamEnd(reader, StringTable2.Lookup(-2076495831));
		// A new tableSet is built from the channel and symbol counts, which replaces any earlier
		// one.
		channelCount = header.GetChannelCount();
		tableSet = new FormatSet2(channelCount, symbolCount);
	}

	/// <summary>
	/// After the length come two uint16 offsets per symbol, so the body is 2 + 4n bytes.
	/// </summary>
	private void ReadTileTable(BinaryReader reader)
	{
		DecoderContext.TileTable table = context.NewTileTable();
		context.TileInfo = table;
		table.Length = reader.ReadUInt16();
		table.XOffsets = new int[symbolCount];
		table.YOffsets = new int[symbolCount];
		Logger2.GetInstance().Log(2, StringTable2.Lookup(-2076495784));
		for (int i = 0; i < symbolCount; i++)
		{
			table.XOffsets[i] = reader.ReadUInt16();
			table.YOffsets[i] = reader.ReadUInt16();
		}
		VerifyStreamEnd(reader, StringTable2.Lookup(-2076495698));
	}

	/// <summary>
	/// Length includes its own two bytes and the two bytes of Kind, so Length - 4 bytes of payload
	/// follow. For example, Length 10 with Kind 1 keeps 6 bytes.
	/// </summary>
	private void ReadRawChunk(BinaryReader reader, bool isMain, int tile, int index)
	{
		DecoderContext.RawChunk chunk = context.NewRawChunk();
		chunk.Length = reader.ReadUInt16();
		chunk.Kind = reader.ReadUInt16();
		if (chunk.Kind == 1)
		{
			chunk.Data = new byte[chunk.Length - 4];
			for (int i = 0; i < chunk.Length - 4; i++)
			{
				chunk.Data[i] = reader.ReadByte();
			}
		}
		else
		{
			// Kinds other than 1 are logged with the kind in hex and their payload is skipped, but
			// the chunk is still stored with Data unset.
			Logger2.GetInstance().Log(2, StringTable2.Lookup(-2076495651) + Convert.ToString(chunk.Kind, 16) + StringTable2.Lookup(-2076495629));
			reader.BaseStream.Seek(chunk.Length - 4, SeekOrigin.Current);
		}
		// Main chunks are keyed by index alone; tile chunks are keyed by tile, a separator and the
		// index.
		if (isMain)
		{
			context.RawChunks[StringTable2.Lookup(-2076507420) + index] = chunk;
		}
		else
		{
			context.RawChunks[StringTable2.Lookup(-2076887458) + tile + StringTable2.Lookup(-2076928784) + index] = chunk;
		}
		VerifyStreamEnd(reader, StringTable2.Lookup(-2076495032));
	}

	/// <summary>
	/// Reads one quantization-style table for the default (isMain) or for a tile. The number of
	/// levels comes from tableSet.Levels, so the block header for the same scope must be parsed
	/// first, and both Load methods keep that order.
	/// </summary>
	private void ReadCodeEntry(BinaryReader reader, bool isMain, int tile, int part)
	{
		DecoderContext.CodeEntry entry = context.NewCodeEntry();
		entry.Length = reader.ReadUInt16();
		entry.Style = reader.ReadByte();
		int[][] exponents = null;
		float[][] steps = null;
		// Guard bits and style kind are both derived from the Style byte by the entry's own
		// methods.
		int guardBits = entry.GetGuardBits();
		int styleKind = entry.GetStyleKind();
		if (isMain)
		{
			context.CodeEntries[StringTable2.Lookup(-2076248286)] = entry;
			// Only style kinds 0, 1 and 2 are accepted; any other kind throws.
			switch (styleKind)
			{
			case 0:
				tableSet.CharacterStyle.SetDefault(StringTable2.Lookup(-2076494977));
				break;
			case 1:
				tableSet.CharacterStyle.SetDefault(StringTable2.Lookup(-2076494994));
				break;
			case 2:
				tableSet.CharacterStyle.SetDefault(StringTable2.Lookup(-2076494952));
				break;
			default:
				throw new DecodeException(StringTable2.Lookup(-2076494968));
			}
		}
		else
		{
			context.CodeEntries[StringTable2.Lookup(-2076887458) + tile] = entry;
			switch (styleKind)
			{
			case 0:
				tableSet.CharacterStyle.SetForTile(tile, StringTable2.Lookup(-2076494977));
				break;
			case 1:
				tableSet.CharacterStyle.SetForTile(tile, StringTable2.Lookup(-2076494994));
				break;
			case 2:
				tableSet.CharacterStyle.SetForTile(tile, StringTable2.Lookup(-2076494952));
				break;
			default:
				throw new DecodeException(StringTable2.Lookup(-2076494862));
			}
		}
		// Kind 0 fills only Exponents. The other kinds fill both Exponents and Steps.
		TableHolder holder = new TableHolder();
		if (styleKind == 0)
		{
			// Every level from 0 to levels is read, so levels + 1 rows are allocated, each four
			// values wide.
			int levels = (isMain ? ((int)tableSet.Levels.GetDefault()) : ((int)tableSet.Levels.GetForTile(tile)));
			holder.Exponents = (exponents = new int[levels + 1][]);
			int[][] values = new int[levels + 1][];
			for (int j = 0; j < levels + 1; j++)
			{
				values[j] = new int[4];
			}
			entry.Values = values;
			for (int level = 0; level <= levels; level++)
			{
				int first;
				int limit;
				// Level 0 holds only band 0. For every higher level, shift works out to 1 (the
				// only case that changes it, level == levels, gives 1 - 0 = 1), so bands 1 to 3
				// are read. With 5 levels that is 1 + 3·5 = 16 bytes.
				if (level == 0)
				{
					first = 0;
					limit = 1;
				}
				else
				{
					int shift = 1;
					shift = ((shift > levels - level) ? (shift - (levels - level)) : 1);
					first = 1 << ((shift - 1 << 1) & 0x1F);
					limit = 1 << (shift << 1);
				}
				exponents[level] = new int[limit];
				for (int band = first; band < limit; band++)
				{
					entry.Values[level][band] = reader.ReadByte();
					int raw = entry.Values[level][band];
					// One byte per band; bits 3 to 7 form the exponent and the low three bits are
					// not used here.
					exponents[level][band] = (int)((uint)(raw >> 3) & 0x1Fu);
				}
			}
		}
		else
		{
			// Kind 1 forces levels to 0, so exactly one 16-bit value is read. Kind 2 reads one
			// value per band at every level.
			int levels = ((styleKind != 1) ? (isMain ? ((int)tableSet.Levels.GetDefault()) : ((int)tableSet.Levels.GetForTile(tile))) : 0);
			holder.Exponents = (exponents = new int[levels + 1][]);
			steps = (holder.Steps = new float[levels + 1][]);
			int[][] values = new int[levels + 1][];
			for (int m = 0; m < levels + 1; m++)
			{
				values[m] = new int[4];
			}
			entry.Values = values;
			for (int level = 0; level <= levels; level++)
			{
				int first;
				int limit;
				if (level == 0)
				{
					first = 0;
					limit = 1;
				}
				else
				{
					int shift = 1;
					shift = ((shift > levels - level) ? (shift - (levels - level)) : 1);
					first = 1 << ((shift - 1 << 1) & 0x1F);
					limit = 1 << (shift << 1);
				}
				exponents[level] = new int[limit];
				steps[level] = new float[limit];
				for (int band = first; band < limit; band++)
				{
					entry.Values[level][band] = reader.ReadUInt16();
					int raw = entry.Values[level][band];
					exponents[level][band] = (int)((uint)(raw >> 11) & 0x1Fu);
					// The top five bits are the exponent e and the low eleven bits the mantissa m,
					// and the step is (1 + m/2048) / 2^e. For example, raw 0x4800 gives e = 9 and
					// m = 0, so the step is 1/512.
					steps[level][band] = (-1f - (float)(raw & 0x7FF) / 2048f) / (float)(-1 << exponents[level][band]);
				}
			}
		}
		// The table and guard bits go to the default or to the tile, matching where the style was
		// stored above.
		if (isMain)
		{
			tableSet.Tables.SetDefault(holder);
			tableSet.PageSetup.SetDefault(guardBits);
		}
		else
		{
			tableSet.Tables.SetForTile(tile, holder);
			tableSet.PageSetup.SetForTile(tile, guardBits);
		}
		VerifyStreamEnd(reader, StringTable2.Lookup(-2076495269));
	}

	/// <summary>
	/// Same layout as ReadCodeEntry, but preceded by a channel index and stored per channel. The
	/// levels for that channel come from the symbol header, so symbol headers have to be parsed
	/// before scale entries.
	/// </summary>
	private void ReadScaleEntry(BinaryReader reader, bool isMain, int tile, int part)
	{
		DecoderContext.ScaleEntry entry = context.NewScaleEntry();
		entry.Length = reader.ReadUInt16();
		int index;
		// With at most 256 symbols the index is one byte, otherwise two. Indices at or above
		// symbolCount throw.
		if (symbolCount < 257)
		{
			index = (entry.Index = reader.ReadByte());
		}
		else
		{
			index = (entry.Index = reader.ReadUInt16());
		}
		if (index >= symbolCount)
		{
			throw new DecodeException(StringTable2.Lookup(-2076495286));
		}
		entry.Style = reader.ReadByte();
		int[][] exponents = null;
		float[][] steps = null;
		int guardBits = entry.GetGuardBits();
		int styleKind = entry.GetStyleKind();
		if (isMain)
		{
			context.ScaleEntries[StringTable2.Lookup(-2076507415) + index] = entry;
			switch (styleKind)
			{
			case 0:
				tableSet.CharacterStyle.SetForChannel(index, StringTable2.Lookup(-2076494977));
				break;
			case 1:
				tableSet.CharacterStyle.SetForChannel(index, StringTable2.Lookup(-2076494994));
				break;
			case 2:
				tableSet.CharacterStyle.SetForChannel(index, StringTable2.Lookup(-2076494952));
				break;
			default:
				throw new DecodeException(StringTable2.Lookup(-2076495258));
			}
		}
		else
		{
			context.ScaleEntries[StringTable2.Lookup(-2076887458) + tile + StringTable2.Lookup(-2076506833) + index] = entry;
			switch (styleKind)
			{
			case 0:
				tableSet.CharacterStyle.SetForTileChannel(tile, index, StringTable2.Lookup(-2076494977));
				break;
			case 1:
				tableSet.CharacterStyle.SetForTileChannel(tile, index, StringTable2.Lookup(-2076494994));
				break;
			case 2:
				tableSet.CharacterStyle.SetForTileChannel(tile, index, StringTable2.Lookup(-2076494952));
				break;
			default:
				throw new DecodeException(StringTable2.Lookup(-2076495258));
			}
		}
		TableHolder holder = new TableHolder();
		int levels;
		if (styleKind == 0)
		{
			levels = (isMain ? ((int)tableSet.Levels.GetForChannel(index)) : ((int)tableSet.Levels.GetForTileChannel(tile, index)));
			holder.Exponents = (exponents = new int[levels + 1][]);
			int[][] values = new int[levels + 1][];
			for (int i = 0; i < levels + 1; i++)
			{
				values[i] = new int[4];
			}
			entry.Values = values;
			for (int level = 0; level <= levels; level++)
			{
				int first;
				int limit;
				if (level == 0)
				{
					first = 0;
					limit = 1;
				}
				else
				{
					int shift = 1;
					shift = ((shift > levels - level) ? (shift - (levels - level)) : 1);
					first = 1 << ((shift - 1 << 1) & 0x1F);
					limit = 1 << (shift << 1);
				}
				exponents[level] = new int[limit];
				for (int band = first; band < limit; band++)
				{
					entry.Values[level][band] = reader.ReadByte();
					int raw = entry.Values[level][band];
					exponents[level][band] = (int)((uint)(raw >> 3) & 0x1Fu);
				}
			}
		}
		else
		{
			levels = ((styleKind != 1) ? (isMain ? ((int)tableSet.Levels.GetForChannel(index)) : ((int)tableSet.Levels.GetForTileChannel(tile, index))) : 0);
			// Kinds 1 and 2 read 16-bit values with the same exponent and mantissa split as
			// ReadCodeEntry.
			holder.Steps = (steps = new float[levels + 1][]);
			holder.Exponents = (exponents = new int[levels + 1][]);
			int[][] values = new int[levels + 1][];
			for (int l = 0; l < levels + 1; l++)
			{
				values[l] = new int[4];
			}
			entry.Values = values;
			for (int level = 0; level <= levels; level++)
			{
				int first;
				int limit;
				if (level == 0)
				{
					first = 0;
					limit = 1;
				}
				else
				{
					int shift = 1;
					shift = ((shift > levels - level) ? (shift - (levels - level)) : 1);
					first = 1 << ((shift - 1 << 1) & 0x1F);
					limit = 1 << (shift << 1);
				}
				exponents[level] = new int[limit];
				steps[level] = new float[limit];
				for (int band = first; band < limit; band++)
				{
					entry.Values[level][band] = reader.ReadUInt16();
					int raw = entry.Values[level][band];
					exponents[level][band] = (int)((uint)(raw >> 11) & 0x1Fu);
					steps[level][band] = (-1f - (float)(raw & 0x7FF) / 2048f) / (float)(-1 << exponents[level][band]);
				}
			}
		}
		if (isMain)
		{
			tableSet.Tables.SetForChannel(index, holder);
			tableSet.PageSetup.SetForChannel(index, guardBits);
		}
		else
		{
			tableSet.Tables.SetForTileChannel(tile, index, holder);
			tableSet.PageSetup.SetForTileChannel(tile, index, guardBits);
		}
		VerifyStreamEnd(reader, StringTable2.Lookup(-2076495153));
	}

	/// <summary>
	/// Parses the coding-style block for the default or a tile, stores the header in context and
	/// writes about a dozen tableSet properties. Style bits are cleared from the local copy as they
	/// are consumed.
	/// </summary>
	private void ReadBlockHeader(BinaryReader reader, bool isMain, int tile, int part)
	{
		DecoderContext.BlockHeader header = context.NewBlockHeader();
		header.Length = reader.ReadUInt16();
		int style = (header.Style = reader.ReadByte());
		// Bit 1 decides whether explicit precinct bytes follow near the end of this body.
		if ((style & 1) != 0)
		{
			IsInterleaved = true;
			style &= -2;
		}
		else
		{
			IsInterleaved = false;
		}
		if (isMain)
		{
			context.BlockHeaders[StringTable2.Lookup(-2076248286)] = header;
			// For bit 2, Hidden is set to the outcome of comparing looked-up strings. A different
			// first string is used when the bit is clear. Bit 4 sets Underline the same way.
			if ((style & 2) != 0)
			{
				tableSet.Hidden.SetDefault(StringTable2.Lookup(-2076897078).ToUpper().Equals(StringTable2.Lookup(-2076818009)));
				style &= -3;
			}
			else
			{
				tableSet.Hidden.SetDefault(StringTable2.Lookup(-2076897058).ToUpper().Equals(StringTable2.Lookup(-2076818009)));
			}
		}
		else
		{
			context.BlockHeaders[StringTable2.Lookup(-2076887458) + tile] = header;
			if ((style & 2) != 0)
			{
				tableSet.Hidden.SetForTile(tile, StringTable2.Lookup(-2076897078).ToUpper().Equals(StringTable2.Lookup(-2076818009)));
				style &= -3;
			}
			else
			{
				tableSet.Hidden.SetForTile(tile, StringTable2.Lookup(-2076897058).ToUpper().Equals(StringTable2.Lookup(-2076818009)));
			}
		}
		if (isMain)
		{
			if ((style & 4) != 0)
			{
				tableSet.Underline.SetDefault(StringTable2.Lookup(-2076897078).ToUpper().Equals(StringTable2.Lookup(-2076818009)));
				style &= -5;
			}
			else
			{
				tableSet.Underline.SetDefault(StringTable2.Lookup(-2076897058).ToUpper().Equals(StringTable2.Lookup(-2076818009)));
			}
		}
		else if ((style & 4) != 0)
		{
			tableSet.Underline.SetForTile(tile, StringTable2.Lookup(-2076897078).ToUpper().Equals(StringTable2.Lookup(-2076818009)));
			style &= -5;
		}
		else
		{
			tableSet.Underline.SetForTile(tile, StringTable2.Lookup(-2076897058).ToUpper().Equals(StringTable2.Lookup(-2076818009)));
		}
		// Bits 8 and 16 are logged when present, and must stay consistent across all block headers
		// through firstFlag and secondFlag. For example, if the main header sets bit 8, a tile
		// header without it throws.
		if ((style & 0x18) != 0)
		{
			Logger2.GetInstance().Log(2, StringTable2.Lookup(-2076495106));
		}
		if ((style & 8) != 0)
		{
			if (firstFlag != -1 && firstFlag == 0)
			{
				throw new ArgumentException(StringTable2.Lookup(-2076494482));
			}
			firstFlag = 1;
			style &= -9;
		}
		else
		{
			if (firstFlag != -1 && firstFlag == 1)
			{
				throw new ArgumentException(StringTable2.Lookup(-2076494482));
			}
			firstFlag = 0;
		}
		if ((style & 0x10) != 0)
		{
			if (secondFlag != -1 && secondFlag == 0)
			{
				throw new ArgumentException(StringTable2.Lookup(-2076494482));
			}
			secondFlag = 1;
			style &= -17;
		}
		else
		{
			if (secondFlag != -1 && secondFlag == 1)
			{
				throw new ArgumentException(StringTable2.Lookup(-2076494482));
			}
			secondFlag = 0;
		}
		header.Order = reader.ReadByte();
		header.LayerCount = reader.ReadUInt16();
		// LayerCount is a uint16 and must be at least 1.
		if (header.LayerCount <= 0 || header.LayerCount > 65535)
		{
			throw new DecodeException(StringTable2.Lookup(-2076494385));
		}
		header.TransformFlag = reader.ReadByte();
		int levels;
		// At most 32 levels are accepted.
		if ((levels = (header.LevelCount = reader.ReadByte())) > 32)
		{
			throw new DecodeException(StringTable2.Lookup(-2076494823));
		}
		int[] blockSize = new int[2];
		int widthExponent = (header.WidthExponent = reader.ReadByte());
		// Code-block size is 1 << (exponent + 2); exponent 4 gives 64. Each side is checked
		// against the FlagValues bounds, and so is the width × height product.
		blockSize[0] = 1 << widthExponent + 2;
		if (blockSize[0] < FlagValues.LevelFour || blockSize[0] > FlagValues.LimitKilo)
		{
			throw new DecodeException(StringTable2.Lookup(-2076494816));
		}
		int heightExponent = (header.HeightExponent = reader.ReadByte());
		blockSize[1] = 1 << heightExponent + 2;
		if (blockSize[1] < FlagValues.LevelFour || blockSize[1] > FlagValues.LimitKilo)
		{
			throw new DecodeException(StringTable2.Lookup(-2076494740));
		}
		if (blockSize[0] * blockSize[1] > FlagValues.LimitFourKilo)
		{
			throw new DecodeException(StringTable2.Lookup(-2076494673));
		}
		if (isMain)
		{
			tableSet.Border.SetDefault(blockSize);
		}
		else
		{
			tableSet.Border.SetForTile(tile, blockSize);
		}
		int blockStyle = (header.BlockStyle = reader.ReadByte());
		// BlockStyle may contain only the six listed flags. Any other bit throws, with the value
		// in hex.
		if ((blockStyle & ~(FlagValues.FlagOne | FlagValues.FlagTwo | FlagValues.FlagFour | FlagValues.FlagEight | FlagValues.FlagSixteen | FlagValues.FlagThirtyTwo)) != 0)
		{
			throw new DecodeException(StringTable2.Lookup(-2076494604) + Convert.ToString(blockStyle, 16));
		}
		// The single filter read here fills both slots of filterSets, so the two slots hold the
		// same object.
		LayoutMetricsProvider[] filters = new LayoutMetricsProvider[1]
		{
			ReadFilter(reader, header.FilterIds)
		};
		LayoutMetricsProvider[] inverseFilters = new LayoutMetricsProvider[1];
		inverseFilters[0] = filters[0];
		LayoutMetricsProvider[][] filterSets = new LayoutMetricsProvider[2][] { filters, inverseFilters };
		List<int>[] precinctSizes = new List<int>[2]
		{
			new List<int>(10),
			new List<int>(10)
		};
		// Without explicit precincts, the value 65535 gives both nibbles 15, so a single size of 1
		// << 15 = 32768 in each direction.
		int precinct = 65535;
		if (!IsInterleaved)
		{
			int width = 1 << (precinct & 0xF);
			precinctSizes[0].Add(width);
			int height = 1 << ((precinct & 0xF0) >> 4);
			precinctSizes[1].Add(height);
		}
		else
		{
			// levels + 1 bytes follow. Each byte's low nibble is the width exponent and its high
			// nibble the height exponent, so 0x54 gives 16 × 32. Insert(0) reverses the read order
			// in the lists: for bytes b0, b1, b2 the lists hold b2, b1, b0. PrecinctSizes keeps
			// read order.
			header.PrecinctSizes = new int[levels + 1];
			for (int level = levels; level >= 0; level--)
			{
				header.PrecinctSizes[levels - level] = (precinct = reader.ReadByte());
				int width = 1 << (precinct & 0xF);
				precinctSizes[0].Insert(0, width);
				int height = 1 << ((precinct & 0xF0) >> 4);
				precinctSizes[1].Insert(0, height);
			}
		}
		if (isMain)
		{
			tableSet.Shadow.SetDefault(precinctSizes);
		}
		else
		{
			tableSet.Shadow.SetForTile(tile, precinctSizes);
		}
		// IsInterleaved stays true after every block header, whatever style bit 1 was, and
		// GetInterleaveFlag reports that value.
		IsInterleaved = true;
		VerifyStreamEnd(reader, StringTable2.Lookup(-2076494028));
		// Levels is stored here, and ReadCodeEntry reads it back for its level count.
		if (isMain)
		{
			tableSet.Filters.SetDefault(filterSets);
			tableSet.Levels.SetDefault(levels);
			tableSet.Indent.SetDefault(blockStyle);
			tableSet.Tabs.SetDefault(header.TransformFlag);
			tableSet.Layers.SetDefault(header.LayerCount);
			tableSet.SpacingAfter.SetDefault(header.Order);
		}
		else
		{
			tableSet.Filters.SetForTile(tile, filterSets);
			tableSet.Levels.SetForTile(tile, levels);
			tableSet.Indent.SetForTile(tile, blockStyle);
			tableSet.Tabs.SetForTile(tile, header.TransformFlag);
			tableSet.Layers.SetForTile(tile, header.LayerCount);
			tableSet.SpacingAfter.SetForTile(tile, header.Order);
		}
	}

	/// <summary>
	/// The per-channel counterpart of ReadBlockHeader, reading a channel index first. It has no
	/// layer, order or transform fields, and it sets only Border, Shadow, Filters, Levels and
	/// Indent for that channel.
	/// </summary>
	private void ReadSymbolHeader(BinaryReader reader, bool isMain, int tile, int part)
	{
		DecoderContext.SymbolHeader header = context.NewSymbolHeader();
		header.Length = reader.ReadUInt16();
		int index;
		if (symbolCount < 257)
		{
			index = (header.Index = reader.ReadByte());
		}
		else
		{
			index = (header.Index = reader.ReadUInt16());
		}
		if (index >= symbolCount)
		{
			throw new DecodeException(StringTable2.Lookup(-2076495286));
		}
		// Only bit 1 of this style byte is interpreted: it selects explicit precinct bytes.
		int style = (header.Style = reader.ReadByte());
		if ((style & 1) != 0)
		{
			IsInterleaved = true;
			style &= -2;
		}
		else
		{
			IsInterleaved = false;
		}
		int levels = (header.LevelCount = reader.ReadByte());
		int[] blockSize = new int[2];
		blockSize[0] = 1 << (header.WidthExponent = reader.ReadByte()) + 2;
		if (blockSize[0] < FlagValues.LevelFour || blockSize[0] > FlagValues.LimitKilo)
		{
			throw new DecodeException(StringTable2.Lookup(-2076493989));
		}
		blockSize[1] = 1 << (header.HeightExponent = reader.ReadByte()) + 2;
		if (blockSize[1] < FlagValues.LevelFour || blockSize[1] > FlagValues.LimitKilo)
		{
			throw new DecodeException(StringTable2.Lookup(-2076493977));
		}
		if (blockSize[0] * blockSize[1] > FlagValues.LimitFourKilo)
		{
			throw new DecodeException(StringTable2.Lookup(-2076493918));
		}
		if (isMain)
		{
			tableSet.Border.SetForChannel(index, blockSize);
		}
		else
		{
			tableSet.Border.SetForTileChannel(tile, index, blockSize);
		}
		int blockStyle = (header.BlockStyle = reader.ReadByte());
		if ((blockStyle & ~(FlagValues.FlagOne | FlagValues.FlagTwo | FlagValues.FlagFour | FlagValues.FlagEight | FlagValues.FlagSixteen | FlagValues.FlagThirtyTwo)) != 0)
		{
			throw new DecodeException(StringTable2.Lookup(-2076493841) + Convert.ToString(blockStyle, 16));
		}
		LayoutMetricsProvider[] filters = new LayoutMetricsProvider[1]
		{
			ReadFilter(reader, header.FilterIds)
		};
		LayoutMetricsProvider[] inverseFilters = new LayoutMetricsProvider[1];
		inverseFilters[0] = filters[0];
		LayoutMetricsProvider[][] filterSets = new LayoutMetricsProvider[2][] { filters, inverseFilters };
		List<int>[] precinctSizes = new List<int>[2]
		{
			new List<int>(10),
			new List<int>(10)
		};
		int precinct = 65535;
		if (!IsInterleaved)
		{
			int width = 1 << (precinct & 0xF);
			precinctSizes[0].Add(width);
			int height = 1 << ((precinct & 0xF0) >> 4);
			precinctSizes[1].Add(height);
		}
		else
		{
			header.PrecinctSizes = new int[levels + 1];
			for (int level = levels; level >= 0; level--)
			{
				// Unlike the block header, PrecinctSizes is filled from its last slot down, so the
				// first byte read lands at index levels. The lists are built the same way as in
				// the block header.
				precinct = (header.PrecinctSizes[level] = reader.ReadByte());
				int width = 1 << (precinct & 0xF);
				precinctSizes[0].Insert(0, width);
				int height = 1 << ((precinct & 0xF0) >> 4);
				precinctSizes[1].Insert(0, height);
			}
		}
		if (isMain)
		{
			tableSet.Shadow.SetForChannel(index, precinctSizes);
		}
		else
		{
			tableSet.Shadow.SetForTileChannel(tile, index, precinctSizes);
		}
		IsInterleaved = true;
		VerifyStreamEnd(reader, StringTable2.Lookup(-2076494028));
		if (isMain)
		{
			context.SymbolHeaders[StringTable2.Lookup(-2076507415) + index] = header;
			tableSet.Filters.SetForChannel(index, filterSets);
			tableSet.Levels.SetForChannel(index, levels);
			tableSet.Indent.SetForChannel(index, blockStyle);
		}
		else
		{
			context.SymbolHeaders[StringTable2.Lookup(-2076887458) + tile + StringTable2.Lookup(-2076506833) + index] = header;
			tableSet.Filters.SetForTileChannel(tile, index, filterSets);
			tableSet.Levels.SetForTileChannel(tile, index, levels);
			tableSet.Indent.SetForTileChannel(tile, index, blockStyle);
		}
	}

	/// <summary>
	/// Reads a list of six-field progression records. A tile body is appended to the records
	/// already stored for that tile, and a main body always starts a new entry.
	/// </summary>
	private void ReadProgressionEntry(BinaryReader reader, bool isMain, int tile, int part)
	{
		DecoderContext.ProgressionEntry entry = null;
		// Indices are two bytes once symbolCount reaches 256. That makes a record 5 + 4 bytes,
		// against 5 + 2 for narrow indices.
		bool wide = symbolCount >= 256;
		int existing = 0;
		if (isMain || context.ProgressionEntries[StringTable2.Lookup(-2076887458) + tile] == null)
		{
			entry = context.NewProgressionEntry();
		}
		else
		{
			entry = context.ProgressionEntries[StringTable2.Lookup(-2076887458) + tile];
			existing = entry.StartLevels.Length;
		}
		entry.Length = reader.ReadUInt16();
		// The record count excludes the two-byte length. For example, Length 16 with narrow
		// indices gives 14 / 7 = 2 records.
		int added = (entry.Length - 2) / (5 + (wide ? 4 : 2));
		int total = existing + added;
		int[][] values = null;
		// When appending, the earlier rows are taken from tableSet.KeepTogether for the tile and
		// the entry's six arrays are regrown to the new total.
		if (existing != 0)
		{
			values = new int[total][];
			for (int i = 0; i < total; i++)
			{
				values[i] = new int[6];
			}
			int[] startLevels = new int[total];
			int[] startIndices = new int[total];
			int[] endLayers = new int[total];
			int[] endLevels = new int[total];
			int[] endIndices = new int[total];
			int[] orders = new int[total];
			int[][] previous = (int[][])tableSet.KeepTogether.GetForTile(tile);
			for (int j = 0; j < existing; j++)
			{
				values[j] = previous[j];
				startLevels[j] = entry.StartLevels[j];
				startIndices[j] = entry.StartIndices[j];
				endLayers[j] = entry.EndLayers[j];
				endLevels[j] = entry.EndLevels[j];
				endIndices[j] = entry.EndIndices[j];
				orders[j] = entry.Orders[j];
			}
			entry.StartLevels = startLevels;
			entry.StartIndices = startIndices;
			entry.EndLayers = endLayers;
			entry.EndLevels = endLevels;
			entry.EndIndices = endIndices;
			entry.Orders = orders;
		}
		else
		{
			values = new int[added][];
			for (int k = 0; k < added; k++)
			{
				values[k] = new int[6];
			}
			entry.StartLevels = new int[added];
			entry.StartIndices = new int[added];
			entry.EndLayers = new int[added];
			entry.EndLevels = new int[added];
			entry.EndIndices = new int[added];
			entry.Orders = new int[added];
		}
		for (int l = existing; l < total; l++)
		{
			int endIndex;
			values[l][0] = (entry.StartLevels[l] = reader.ReadByte());
			if (wide)
			{
				values[l][1] = (entry.StartIndices[l] = reader.ReadUInt16());
			}
			else
			{
				values[l][1] = (entry.StartIndices[l] = reader.ReadByte());
			}
			values[l][2] = (entry.EndLayers[l] = reader.ReadUInt16());
			// Each record must have an end layer of at least 1, an end level above its start level
			// and an end index above its start index. Any violation throws, naming the tile and
			// part.
			if (values[l][2] < 1)
			{
				throw new DecodeException(StringTable2.Lookup(-2076494291) + tile + StringTable2.Lookup(-2076494236) + part);
			}
			values[l][3] = (entry.EndLevels[l] = reader.ReadByte());
			if (values[l][3] <= values[l][0])
			{
				throw new DecodeException(StringTable2.Lookup(-2076494199) + tile + StringTable2.Lookup(-2076494236) + part);
			}
			if (wide)
			{
				values[l][4] = (entry.EndIndices[l] = reader.ReadUInt16());
			}
			else
			{
				endIndex = (entry.EndIndices[l] = reader.ReadByte());
				if (endIndex == 0)
				{
					values[l][4] = 0;
				}
				else
				{
					values[l][4] = endIndex;
				}
			}
			if (values[l][4] <= values[l][1])
			{
				throw new DecodeException(StringTable2.Lookup(-2076494139) + tile + StringTable2.Lookup(-2076494236) + part);
			}
			values[l][5] = (entry.Orders[l] = reader.ReadByte());
		}
		VerifyStreamEnd(reader, StringTable2.Lookup(-2076497615));
		if (isMain)
		{
			context.ProgressionEntries[StringTable2.Lookup(-2076248286)] = entry;
			tableSet.KeepTogether.SetDefault(values);
		}
		else
		{
			context.ProgressionEntries[StringTable2.Lookup(-2076887458) + tile] = entry;
			tableSet.KeepTogether.SetForTile(tile, values);
		}
	}

	/// <summary>
	/// Length counts its own two bytes, so Length - 2 bytes are skipped before the skip is logged
	/// at level 1. The next two methods do the same.
	/// </summary>
	private void SkipTileLengths(BinaryReader reader)
	{
		int length = reader.ReadUInt16();
		reader.BaseStream.Seek(length - 2, SeekOrigin.Current);
		Logger2.GetInstance().Log(1, StringTable2.Lookup(-2076497632));
	}

	private void SkipPacketLengths(BinaryReader reader)
	{
		int length = reader.ReadUInt16();
		reader.BaseStream.Seek(length - 2, SeekOrigin.Current);
		Logger2.GetInstance().Log(1, StringTable2.Lookup(-2076497542));
	}

	private void SkipPacketLengthFields(BinaryReader reader)
	{
		int length = reader.ReadUInt16();
		reader.BaseStream.Seek(length - 2, SeekOrigin.Current);
		Logger2.GetInstance().Log(1, StringTable2.Lookup(-2076497508));
	}

	/// <summary>
	/// Reads a channel index, a Kind that must be 0 and a Shift byte. The shift is stored in
	/// tableSet.Colors, which is created on the first region entry.
	/// </summary>
	private void ReadRegionEntry(BinaryReader reader, bool isMain, int tile, int part)
	{
		DecoderContext.RegionEntry entry = context.NewRegionEntry();
		entry.Length = reader.ReadUInt16();
		int index = (entry.Index = ((symbolCount >= 257) ? reader.ReadUInt16() : reader.ReadByte()));
		if (index >= symbolCount)
		{
			throw new DecodeException(StringTable2.Lookup(-2076497482) + index);
		}
		if ((entry.Kind = reader.ReadByte()) != 0)
		{
			throw new DecodeException(StringTable2.Lookup(-2076497470));
		}
		if (tableSet.Colors == null)
		{
			tableSet.Colors = new ColorValue(channelCount, symbolCount, 2);
		}
		entry.Shift = reader.ReadByte();
		if (isMain)
		{
			context.RegionEntries[StringTable2.Lookup(-2076507415) + index] = entry;
			tableSet.Colors.SetForChannel(index, entry.Shift);
		}
		else
		{
			context.RegionEntries[StringTable2.Lookup(-2076887458) + tile + StringTable2.Lookup(-2076506833) + index] = entry;
			tableSet.Colors.SetForTileChannel(tile, index, entry.Shift);
		}
		VerifyStreamEnd(reader, StringTable2.Lookup(-2076497912));
	}

	/// <summary>
	/// On first use this allocates one slot per packed main header counted during dispatch, creates
	/// deferredIndices and marks tableSet as Locked by default.
	/// </summary>
	private void ReadPackedHeader(BinaryReader reader)
	{
		if (packedHeaders == null)
		{
			packedHeaders = new byte[packedHeaderCount][];
			deferredIndices = new List<int>(10);
			tableSet.Locked.SetDefault(true);
		}
		// Three bytes are taken off the length: two for the length field and one for the sequence
		// byte. The sequence byte chooses the slot and must be below the slot count.
		int length = reader.ReadUInt16() - 3;
		int sequence = reader.ReadByte();
		if (length < 0 || sequence >= packedHeaders.Length)
		{
			throw new DecodeException("Invalid packed header: sequence " + sequence + ", length " + length);
		}
		packedHeaders[sequence] = new byte[length];
		reader.BaseStream.Read(packedHeaders[sequence], 0, length);
		VerifyStreamEnd(reader, StringTable2.Lookup(-2076497857));
	}

	/// <summary>
	/// Stores one packed tile header body by tile, part and sequence. The jagged arrays are
	/// allocated on demand, sized from GroupCounts and the counts gathered in DispatchBlockAt.
	/// </summary>
	private void ReadPackedTileHeader(BinaryReader reader, int tile, int part)
	{
		if (packedTileHeaders == null)
		{
			packedTileHeaders = new byte[channelCount][][][];
		}
		if (packedTileHeaders[tile] == null)
		{
			packedTileHeaders[tile] = new byte[GroupCounts[tile]][][];
		}
		if (packedTileHeaders[tile][part] == null)
		{
			packedTileHeaders[tile][part] = new byte[packedTileCounts[tile][part]][];
		}
		ushort length = reader.ReadUInt16();
		int sequence = reader.ReadByte();
		// The length must cover at least its own two bytes and the sequence byte, and the sequence
		// must fit the slots counted for this tile and part.
		if (length < 3 || sequence >= packedTileHeaders[tile][part].Length)
		{
			throw new DecodeException("Invalid packed tile header: sequence " + sequence + ", length " + length);
		}
		byte[] data = new byte[length - 3];
		reader.BaseStream.Read(data, 0, data.Length);
		packedTileHeaders[tile][part][sequence] = data;
		VerifyStreamEnd(reader, StringTable2.Lookup(-2076497874));
		tableSet.Locked.SetForTile(tile, true);
	}

	/// <summary>
	/// Records one main-header marker: it sets its stateFlags bit, rejects repeats of markers that
	/// may appear only once, and stores the body under a key. Repeatable markers get a running
	/// counter appended to the key.
	/// </summary>
	private void DispatchBlock(short marker, IBinaryStream stream)
	{
		// The very first marker after the start marker must be -175.
		if (stateFlags == 0 && marker != -175)
		{
			throw new DecodeException(StringTable2.Lookup(-2076497827) + Convert.ToString(marker, 16));
		}
		string key = string.Empty;
		if (blockData == null)
		{
			blockData = new Dictionary<string, byte[]>();
		}
		switch (marker)
		{
		case -175:
			if ((stateFlags & 1) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076497813));
			}
			stateFlags |= 1;
			key = StringTable2.Lookup(-2076497737);
			break;
		case -174:
			if ((stateFlags & 2) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076497118));
			}
			stateFlags |= 2;
			key = StringTable2.Lookup(-2076497034);
			break;
		case -173:
			stateFlags |= 4;
			key = StringTable2.Lookup(-2076497044) + symbolHeaderCount++;
			break;
		case -164:
			if ((stateFlags & 8) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076496998));
			}
			stateFlags |= 8;
			key = StringTable2.Lookup(-2076496978);
			break;
		case -163:
			stateFlags |= 256;
			key = StringTable2.Lookup(-2076496988) + scaleEntryCount++;
			break;
		case -162:
			stateFlags |= 512;
			key = StringTable2.Lookup(-2076496942) + regionCount++;
			break;
		case -156:
			stateFlags |= 2048;
			key = StringTable2.Lookup(-2076496952) + rawChunkCount++;
			break;
		case -157:
			if ((stateFlags & 0x10000) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076496954));
			}
			stateFlags |= 65536;
			key = StringTable2.Lookup(-2076497398);
			break;
		case -160:
			stateFlags |= 16384;
			key = StringTable2.Lookup(-2076497408) + packedHeaderCount++;
			break;
		// -171 sets its bit but gets no key of its own.
		case -171:
			if ((stateFlags & 0x10) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076497346));
			}
			stateFlags |= 16;
			break;
		case -169:
			if ((stateFlags & 0x20) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076497342));
			}
			Logger2.GetInstance().Log(2, StringTable2.Lookup(-2076497258));
			stateFlags |= 32;
			key = StringTable2.Lookup(-2076497196);
			break;
		case -161:
			if ((stateFlags & 0x400) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076497214));
			}
			stateFlags |= 1024;
			key = StringTable2.Lookup(-2076496626);
			break;
		// These markers are not allowed in the main header and throw at once.
		case -168:
			throw new DecodeException(StringTable2.Lookup(-2076496636));
		case -159:
			throw new DecodeException(StringTable2.Lookup(-2076496603));
		// The end marker sets bit 0x40, which stops the constructor's loop. It returns before
		// reading a length, so no body is consumed.
		case -112:
			if ((stateFlags & 0x40) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076497681));
			}
			stateFlags |= 64;
			return;
		case -109:
			throw new DecodeException(StringTable2.Lookup(-2076497747));
		case -39:
			throw new DecodeException(StringTable2.Lookup(-2076497714));
		// Unknown markers are logged in hex. Their body is still consumed, but the key marks it so
		// it is never stored.
		default:
			key = StringTable2.Lookup(-2076496570);
			Logger2.GetInstance().Log(2, StringTable2.Lookup(-2076496528) + Convert.ToString(marker, 16) + StringTable2.Lookup(-2076496504));
			break;
		}
		// Markers from -208 to -193 carry no length or body. Every other marker's length is
		// written back big-endian into the first two bytes, so each stored body starts with its
		// own Length field, which the Read methods parse first. The remaining length - 2 bytes,
		// from offset 2, are passed to WriteChunk.
		if (marker < -208 || marker > -193)
		{
			int length = stream.ReadUInt16();
			byte[] data = new byte[length];
			data[0] = (byte)(length >> 8);
			data[1] = (byte)length;
			stream.WriteChunk(data, 2, length - 2);
			if (!key.Equals(StringTable2.Lookup(-2076496570)))
			{
				blockData[key] = data;
			}
		}
	}

	/// <summary>
	/// Tile-level counterpart of DispatchBlock. Markers that belong only in the main header throw.
	/// The others are counted and stored for LoadBlocksFor, sharing stateFlags and the counters
	/// with the main pass.
	/// </summary>
	public void DispatchBlockAt(short marker, IBinaryStream stream, int tile, int part)
	{
		string key = string.Empty;
		if (blockData == null)
		{
			blockData = new Dictionary<string, byte[]>();
		}
		switch (marker)
		{
		case -112:
			throw new DecodeException(StringTable2.Lookup(-2076496464));
		case -175:
			throw new DecodeException(StringTable2.Lookup(-2076496386));
		case -39:
			throw new DecodeException(StringTable2.Lookup(-2076496878));
		case -171:
			throw new DecodeException(StringTable2.Lookup(-2076496842));
		case -169:
			throw new DecodeException(StringTable2.Lookup(-2076496822));
		case -160:
			throw new DecodeException(StringTable2.Lookup(-2076496786));
		case -174:
			if ((stateFlags & 2) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076496766));
			}
			stateFlags |= 2;
			key = StringTable2.Lookup(-2076497034);
			break;
		case -173:
			stateFlags |= 4;
			key = StringTable2.Lookup(-2076497044) + symbolHeaderCount++;
			break;
		case -164:
			if ((stateFlags & 8) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076496695));
			}
			stateFlags |= 8;
			key = StringTable2.Lookup(-2076496978);
			break;
		case -163:
			stateFlags |= 256;
			key = StringTable2.Lookup(-2076496988) + scaleEntryCount++;
			break;
		case -162:
			stateFlags |= 512;
			key = StringTable2.Lookup(-2076496942) + regionCount++;
			break;
		case -156:
			stateFlags |= 2048;
			key = StringTable2.Lookup(-2076496952) + rawChunkCount++;
			break;
		case -157:
			throw new DecodeException(StringTable2.Lookup(-2076496112));
		// Each packed tile header is counted per tile and part, and that count forms the key
		// suffix. The per-tile arrays are sized by channelCount and GroupCounts.
		case -159:
			stateFlags |= 32768;
			if (packedTileCounts == null)
			{
				packedTileCounts = new int[channelCount][];
			}
			if (packedTileCounts[tile] == null)
			{
				packedTileCounts[tile] = new int[GroupCounts[tile]];
			}
			key = StringTable2.Lookup(-2076496083) + packedTileCounts[tile][part]++;
			break;
		// -109 sets bit 0x2000 and returns without reading a length, the way the end marker does
		// in DispatchBlock.
		case -109:
			stateFlags |= 8192;
			return;
		case -161:
			if ((stateFlags & 0x400) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076496037));
			}
			stateFlags |= 1024;
			key = StringTable2.Lookup(-2076496626);
			break;
		// -168 throws only if bit 0x20 survives from the main header; otherwise it is logged and
		// its body skipped.
		case -168:
			if ((stateFlags & 0x20) != 0)
			{
				throw new DecodeException(StringTable2.Lookup(-2076495974));
			}
			Logger2.GetInstance().Log(2, StringTable2.Lookup(-2076495912));
			key = StringTable2.Lookup(-2076496570);
			break;
		default:
			key = StringTable2.Lookup(-2076496570);
			Logger2.GetInstance().Log(2, StringTable2.Lookup(-2076496528) + Convert.ToString(marker, 16) + StringTable2.Lookup(-2076496359) + tile + StringTable2.Lookup(-2076496324));
			break;
		}
		// Unlike DispatchBlock, every marker that gets this far has its length read and its body
		// consumed.
		int length = stream.ReadUInt16();
		byte[] data = new byte[length];
		data[0] = (byte)(length >> 8);
		data[1] = (byte)length;
		stream.WriteChunk(data, 2, length - 2);
		if (!key.Equals(StringTable2.Lookup(-2076496570)))
		{
			blockData[key] = data;
		}
	}

	/// <summary>
	/// The order is required. The frame header comes first because it creates tableSet and sets
	/// symbolCount. The block header comes before the code entry, and symbol headers before scale
	/// entries, because the later ones read Levels written by the earlier ones.
	/// </summary>
	private void LoadMainBlocks()
	{
		if ((stateFlags & 1) != 0)
		{
			MemoryStream input = new MemoryStream(blockData[StringTable2.Lookup(-2076497737)]);
			ReadFrameHeader(new BigEndianBinaryReader(input, true));
		}
		if ((stateFlags & 0x800) != 0)
		{
			for (int i = 0; i < rawChunkCount; i++)
			{
				MemoryStream input2 = new MemoryStream(blockData[StringTable2.Lookup(-2076496952) + i]);
				ReadRawChunk(new BigEndianBinaryReader(input2, true), true, 0, i);
			}
		}
		if ((stateFlags & 0x10000) != 0)
		{
			MemoryStream input3 = new MemoryStream(blockData[StringTable2.Lookup(-2076497398)]);
			ReadTileTable(new BigEndianBinaryReader(input3, true));
		}
		if ((stateFlags & 2) != 0)
		{
			MemoryStream input4 = new MemoryStream(blockData[StringTable2.Lookup(-2076497034)]);
			ReadBlockHeader(new BigEndianBinaryReader(input4, true), true, 0, 0);
		}
		if ((stateFlags & 4) != 0)
		{
			for (int j = 0; j < symbolHeaderCount; j++)
			{
				MemoryStream input5 = new MemoryStream(blockData[StringTable2.Lookup(-2076497044) + j]);
				ReadSymbolHeader(new BigEndianBinaryReader(input5, true), true, 0, 0);
			}
		}
		if ((stateFlags & 0x200) != 0)
		{
			for (int k = 0; k < regionCount; k++)
			{
				MemoryStream input6 = new MemoryStream(blockData[StringTable2.Lookup(-2076496942) + k]);
				ReadRegionEntry(new BigEndianBinaryReader(input6, true), true, 0, 0);
			}
		}
		if ((stateFlags & 8) != 0)
		{
			MemoryStream input7 = new MemoryStream(blockData[StringTable2.Lookup(-2076496978)]);
			ReadCodeEntry(new BigEndianBinaryReader(input7, true), true, 0, 0);
		}
		if ((stateFlags & 0x100) != 0)
		{
			for (int l = 0; l < scaleEntryCount; l++)
			{
				MemoryStream input8 = new MemoryStream(blockData[StringTable2.Lookup(-2076496988) + l]);
				ReadScaleEntry(new BigEndianBinaryReader(input8, true), true, 0, 0);
			}
		}
		if ((stateFlags & 0x400) != 0)
		{
			MemoryStream input9 = new MemoryStream(blockData[StringTable2.Lookup(-2076496626)]);
			ReadProgressionEntry(new BigEndianBinaryReader(input9, true), true, 0, 0);
		}
		if ((stateFlags & 0x4000) != 0)
		{
			for (int m = 0; m < packedHeaderCount; m++)
			{
				MemoryStream input10 = new MemoryStream(blockData[StringTable2.Lookup(-2076497408) + m]);
				// Unlike the other bodies, packed headers are read through a reader built with the
				// single-argument constructor.
				ReadPackedHeader(new BigEndianBinaryReader(input10));
			}
		}
		// Dropping the dictionary makes the next DispatchBlockAt start an empty one.
		blockData = null;
	}

	/// <summary>
	/// Parses the bodies collected by DispatchBlockAt for one tile, in the same order as
	/// LoadMainBlocks, with isMain false. Packed tile headers are parsed last, using the count
	/// recorded for this tile and part.
	/// </summary>
	public void LoadBlocksFor(int tile, int part)
	{
		if ((stateFlags & 2) != 0)
		{
			MemoryStream input = new MemoryStream(blockData[StringTable2.Lookup(-2076497034)]);
			ReadBlockHeader(new BigEndianBinaryReader(input, true), false, tile, part);
		}
		if ((stateFlags & 4) != 0)
		{
			for (int i = 0; i < symbolHeaderCount; i++)
			{
				MemoryStream input2 = new MemoryStream(blockData[StringTable2.Lookup(-2076497044) + i]);
				ReadSymbolHeader(new BigEndianBinaryReader(input2, true), false, tile, part);
			}
		}
		if ((stateFlags & 0x200) != 0)
		{
			for (int j = 0; j < regionCount; j++)
			{
				MemoryStream input3 = new MemoryStream(blockData[StringTable2.Lookup(-2076496942) + j]);
				ReadRegionEntry(new BigEndianBinaryReader(input3, true), false, tile, part);
			}
		}
		if ((stateFlags & 8) != 0)
		{
			MemoryStream input4 = new MemoryStream(blockData[StringTable2.Lookup(-2076496978)]);
			ReadCodeEntry(new BigEndianBinaryReader(input4, true), false, tile, part);
		}
		if ((stateFlags & 0x100) != 0)
		{
			for (int k = 0; k < scaleEntryCount; k++)
			{
				MemoryStream input5 = new MemoryStream(blockData[StringTable2.Lookup(-2076496988) + k]);
				ReadScaleEntry(new BigEndianBinaryReader(input5, true), false, tile, part);
			}
		}
		if ((stateFlags & 0x400) != 0)
		{
			MemoryStream input6 = new MemoryStream(blockData[StringTable2.Lookup(-2076496626)]);
			ReadProgressionEntry(new BigEndianBinaryReader(input6, true), false, tile, part);
		}
		if ((stateFlags & 0x800) != 0)
		{
			for (int l = 0; l < rawChunkCount; l++)
			{
				MemoryStream input7 = new MemoryStream(blockData[StringTable2.Lookup(-2076496952) + l]);
				ReadRawChunk(new BigEndianBinaryReader(input7, true), false, tile, l);
			}
		}
		if ((stateFlags & 0x8000) != 0)
		{
			for (int m = 0; m < packedTileCounts[tile][part]; m++)
			{
				MemoryStream input8 = new MemoryStream(blockData[StringTable2.Lookup(-2076496083) + m]);
				ReadPackedTileHeader(new BigEndianBinaryReader(input8, true), tile, part);
			}
		}
		blockData = null;
	}

	/// <summary>
	/// Registers the decoder option table under 'C', reads two flags and a level from the config,
	/// and hands them to Decoder2 together with tableSet.
	/// </summary>
	public WrappedSourceBase CreateDecoder(IIndexedMutable source, ConfigStore config)
	{
		config.RegisterOptions('C', ConfigStore.BuildOptionTable(WrappedSourceBase.GetKeyTable()));
		bool firstOption = config.GetBool(StringTable2.Lookup(-2076496341));
		bool secondOption = config.GetBool(StringTable2.Lookup(-2076496351));
		int level = config.GetInt(StringTable2.Lookup(-2076479762));
		return new Decoder2(source, tableSet, firstOption, secondOption, level);
	}

	public IExtendedCounterSet ApplyFirstFilter(IExtendedCounterSet source, DecodeContext decodeContext)
	{
		return ComponentTransformBase.Wrap(source, decodeContext);
	}

	public IExtendedCounterSet ApplySecondFilter(IExtendedCounterSet source, DecodeContext decodeContext)
	{
		return ReverseTransform.Wrap(source, decodeContext);
	}

	public IExtendedCounterSet ApplyThirdFilter(IExtendedCounterSet source, DecodeContext decodeContext)
	{
		return ComponentTransform.Wrap(source, decodeContext);
	}

	public IExtendedCounterSet ApplyFourthFilter(IExtendedCounterSet source, DecodeContext decodeContext)
	{
		return JbgFilter.Wrap(source, decodeContext);
	}

	public BitFieldDecorator CreateDecoderState(IGraphicsContext graphics, ConfigStore config, FormatSet2 formats)
	{
		return BitFieldDecorator.Create(graphics, config, formats);
	}

	/// <summary>
	/// The mask 16416 (0x4020) keeps only bits 0x20 and 0x4000. The first is what DispatchBlockAt
	/// checks for -168; the second records packed main headers. The per-kind counters go back to
	/// zero so tile keys restart at 0, while packedHeaderCount and packedTileCounts stay as they
	/// are.
	/// </summary>
	public void ResetState()
	{
		stateFlags &= 16416;
		symbolHeaderCount = 0;
		scaleEntryCount = 0;
		rawChunkCount = 0;
		regionCount = 0;
	}

	public override string ToString()
	{
		return description;
	}

	/// <summary>
	/// Builds all channel streams on the first call and caches them. Each call returns a new
	/// MemoryStream over a copy of the cached bytes, so reading it does not move the cache.
	/// </summary>
	public MemoryStream GetChannelStream(int channel)
	{
		if (channelStreams == null)
		{
			channelStreams = new MemoryStream[channelCount];
			for (int num = channelCount - 1; num >= 0; num--)
			{
				channelStreams[num] = new MemoryStream();
			}
			// Packed main path: all packed headers are joined in sequence order. Then, for each
			// deferred index, a four-byte big-endian length and that many bytes go to the named
			// channel. For example, indices [0,1] and data 00 00 00 03 a b c 00 00 00 01 d give
			// channel 0 "abc" and channel 1 "d".
			if (packedHeaderCount != 0)
			{
				int count = deferredIndices.Count;
				MemoryStream memoryStream = new MemoryStream();
				for (int i = 0; i < packedHeaderCount; i++)
				{
					byte[] array = packedHeaders[i];
					memoryStream.Write(array, 0, array.Length);
				}
				MemoryStream memoryStream2 = new MemoryStream(memoryStream.ToArray());
				for (int j = 0; j < count; j++)
				{
					int target = deferredIndices[j];
					int length = memoryStream2.ReadByte() << 24 | memoryStream2.ReadByte() << 16 | memoryStream2.ReadByte() << 8 | memoryStream2.ReadByte();
					// A length that is negative or longer than the bytes left throws rather than
					// reading past the joined data.
					if (length < 0 || length > memoryStream2.Length - memoryStream2.Position)
					{
						throw new DecodeException("Invalid packed header length " + length);
					}
					byte[] data = new byte[length];
					memoryStream2.Read(data, 0, data.Length);
					channelStreams[target].Write(data, 0, data.Length);
				}
			}
			else
			{
				// Otherwise, the pieces for each index below channelCount are appended part by
				// part in sequence order, with bounds from GroupCounts and packedTileCounts.
				for (int num3 = channelCount - 1; num3 >= 0; num3--)
				{
					for (int k = 0; k < GroupCounts[num3]; k++)
					{
						for (int l = 0; l < packedTileCounts[num3][k]; l++)
						{
							byte[] chunk = packedTileHeaders[num3][k][l];
							channelStreams[num3].Write(chunk, 0, chunk.Length);
						}
					}
				}
			}
		}
		return new MemoryStream(channelStreams[channel].ToArray());
	}
}
