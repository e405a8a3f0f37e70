internal sealed partial class TableBuilder
{
	#region Fields

	/// <summary>
	/// Defaults to false; SetEntryData reads it to decide whether short tables skip compression.
	/// </summary>
	protected bool compressEnabled;

	/// <summary>
	/// Only the value 0 makes CollectEntries add the context's segments as extra entries.
	/// </summary>
	private LayerBase.ColorModeKind colorMode;

	#endregion

	#region Constructors

	public TableBuilder(LayerBase.ColorModeKind colorMode)
	{
		this.colorMode = colorMode;
	}

	#endregion

	#region Methods

	/// <summary>
	/// The layout is a 44-byte header, then a 20-byte directory record per entry, then each entry's
	/// stored data padded to 4 bytes. Example: stored lengths 10 and 8 give data of 12 + 8 = 20 and
	/// a total of 44 + 40 + 20 = 104. Missing marker data throws ImageFormatException3, and so does
	/// a missing quant setup when there are no tables.
	/// </summary>
	public OutputBuffer BuildTable(FontFile font)
	{
		System.Collections.Generic.List<TableBuilder.TableEntry> entries = CollectEntries(font);
		OutputBuffer buffer;
		ImageMetadataState headInfo;
		ColumnSet offsetTable;
		System.Int32 totalLength = 44 + GetDirectorySize(entries) + GetDataSize(entries);
		headInfo = font.GetContext().GetMarkerData();
		if (headInfo == null)
		{
			throw new ImageFormatException3(StringTable.DecodeString(2109585742));
		}

		offsetTable = font.GetContext().GetQuantSetup();
		if (offsetTable == null)
		{
			System.Int32 tableCount = font.GetContext().itemsByKey.Keys.Count;
			if (tableCount == 0)
			{
				throw new ImageFormatException3(StringTable.DecodeString(2109586352));
			}

			// Without a stored setup, one is created from the table count and the value 65536.
			offsetTable = FontUtilities.CreateTableEntry(tableCount, 65536);
		}

		buffer = OutputBuffer.Create(totalLength);
		System.Int32 offset;
		offset = 0;
		// Each writer returns the bytes it used, so offset advances through header, directory and
		// data in that fixed order.
		offset += WriteHeader(buffer, offset, entries, (System.Int32)offsetTable.GetVersion(), totalLength, GetMajorVersion(headInfo), GetMinorVersion(headInfo));
		offset += WriteDirectory(buffer, offset, entries);
		offset += WriteData(buffer, offset, entries);
		return buffer;
	}

	/// <summary>
	/// Major is the high 16 bits of the font revision and minor the low 16 bits: 131075
	/// (0x00020003) gives 2 and 3.
	/// </summary>
	private static System.Int32 GetMajorVersion(ImageMetadataState headInfo)
	{
		return (System.Int32)headInfo.GetFontRevision() >> 16 & 65535;
	}

	private static System.Int32 GetMinorVersion(ImageMetadataState headInfo)
	{
		return (System.Int32)headInfo.GetFontRevision() & 65535;
	}

	/// <summary>
	/// Rounds up to a multiple of 4, because + binds tighter than &amp;: 5 gives 8, and 8 stays 8.
	/// </summary>
	private static System.Int32 Align4(System.Int32 value)
	{
		return value + 3 & -4;
	}

	private static System.Int32 GetDirectorySize(System.Collections.Generic.List<TableBuilder.TableEntry> entries)
	{
		return 20 * entries.Count;
	}

	/// <summary>
	/// Pads after each entry, as WriteDirectory and WriteData do. All three must walk the entries
	/// in the same order with the same padding, or the recorded offsets and totals disagree.
	/// </summary>
	private static System.Int32 GetDataSize(System.Collections.Generic.List<TableBuilder.TableEntry> entries)
	{
		System.Int32 size = 0;
		foreach (TableBuilder.TableEntry entry in entries)
		{
			size += entry.GetStoredLength();
			size = Align4(size);
		}
		return size;
	}

	/// <summary>
	/// The header fields add up to 44 bytes: three 32-bit values, two 16-bit counts, a 32-bit size,
	/// two 16-bit versions and five zero 32-bit words. The method returns the fixed 44 rather than
	/// the position reached.
	/// </summary>
	private static System.Int32 WriteHeader(OutputBuffer buffer, System.Int32 offset, System.Collections.Generic.List<TableBuilder.TableEntry> entries, System.Int32 flavor, System.Int32 totalLength, System.Int32 majorVersion, System.Int32 minorVersion)
	{
		System.Int32 position = offset;
		position += buffer.WriteUInt32(position, 2001684038);
		position += buffer.WriteUInt32(position, flavor);
		position += buffer.WriteUInt32(position, totalLength);
		position += buffer.WriteUInt16(position, entries.Count);
		position += buffer.WriteUInt16(position, 0);
		// The size written is the padded original lengths plus 12 + 16 per entry: two entries with
		// original lengths 10 and 8 give 20 + 44 = 64.
		position += buffer.WriteUInt32(position, GetOriginalTablesSize(entries) + GetSfntDirectorySize(entries));
		position += buffer.WriteUInt16(position, majorVersion);
		position += buffer.WriteUInt16(position, minorVersion);
		position += buffer.WriteUInt32(position, 0);
		position += buffer.WriteUInt32(position, 0);
		position += buffer.WriteUInt32(position, 0);
		position += buffer.WriteUInt32(position, 0);
		position += buffer.WriteUInt32(position, 0);
		return 44;
	}

	private static System.Int32 GetSfntDirectorySize(System.Collections.Generic.List<TableBuilder.TableEntry> entries)
	{
		return 12 + 16 * entries.Count;
	}

	private static System.Int32 GetOriginalTablesSize(System.Collections.Generic.List<TableBuilder.TableEntry> entries)
	{
		System.Int32 size = 0;
		foreach (TableBuilder.TableEntry entry in entries)
		{
			size += (System.Int32)entry.GetOriginalLength();
			size = Align4(size);
		}
		return size;
	}

	private static System.Int32 WriteDirectory(OutputBuffer buffer, System.Int32 offset, System.Collections.Generic.List<TableBuilder.TableEntry> entries)
	{
		System.Int32 position = offset;
		// The first data offset comes right after the directory, rounded up to 4, which is where
		// WriteData begins.
		System.Int32 dataOffset = Align4(offset + GetDirectorySize(entries));
		foreach (TableBuilder.TableEntry entry in entries)
		{
			position += entry.WriteDirectoryEntry(buffer, dataOffset, position);
			dataOffset += entry.GetStoredLength();
			dataOffset = Align4(dataOffset);
		}

		return GetDirectorySize(entries);
	}

	private static System.Int32 WriteData(OutputBuffer buffer, System.Int32 offset, System.Collections.Generic.List<TableBuilder.TableEntry> entries)
	{
		System.Int32 position = Align4(offset);
		foreach (TableBuilder.TableEntry entry in entries)
		{
			position += entry.WriteData(buffer, position);
			position = Align4(position);
		}
		// The returned length includes padding, for example 20 for entries of 10 and 8 bytes.
		return position - offset;
	}

	private System.Collections.Generic.List<TableBuilder.TableEntry> CollectEntries(FontFile font)
	{
		System.Collections.Generic.List<TableBuilder.TableEntry> entries = new System.Collections.Generic.List<TableBuilder.TableEntry>();
		TableBuilder.TableEntry entry, segmentEntry;
		LazyBlock block;
		// Entries follow the enumeration order of itemsByKey.Keys.
		foreach (System.String tagName in font.GetContext().itemsByKey.Keys)
		{
			entry = new TableBuilder.TableEntry();
			block = font.GetContext().itemsByKey[tagName];
			FillEntry(entry, block, tagName);
			entries.Add(entry);
		}

		if (colorMode == 0)
		{
			foreach (NamedBlock segment in font.GetContext().GetSegments())
			{
				segmentEntry = new TableBuilder.TableEntry();
				FillEntry(segmentEntry, segment, segment.GetName());
				entries.Add(segmentEntry);
			}
		}

		return entries;
	}

	private void FillEntry(TableBuilder.TableEntry entry, LazyBlock block, System.String tagName)
	{
		System.Int32 tag = FontUtilities.ToTag(tagName);
		entry.SetTag(tag);
		byte[] data;
		System.UInt32 length, checksum;
		block.ReadData(out data, out length, out checksum);
		// When the declared length and the data length differ, GetActualLength picks one and the
		// array is resized to it; Array.Resize truncates the array or pads it with zeros.
		if ((System.Int64)length != data.LongLength)
		{
			length = GetActualLength(length, data, block, tagName);
			System.Array.Resize(ref data, (System.Int32)length);
		}

		entry.SetOriginalLength((System.Int32)length);
		entry.SetChecksum((System.Int64)checksum);
		SetEntryData(entry, (System.Int32)length, data, tag);
	}

	private System.UInt32 GetActualLength(System.UInt32 length, byte[] data, LazyBlock block, System.String tagName)
	{
		// For this one tag, a GlyphOffsetTable with index format 0 keeps its declared length when
		// it holds exactly one 16-bit entry more than the glyph count; a length of 202 fits 100
		// glyphs. In every other case the real data length is used.
		if (tagName == StringTable.DecodeString(2109475094) && block is GlyphOffsetTable && block.GetHeader().GetMarkerData().GetIndexToLocFormat() == 0)
		{
			if (block.GetHeader().GetCodingSetup().GetGlyphCount() == length / 2 - 1)
			{
				return length;
			}
		}

		return (System.UInt32)data.Length;
	}

	private void SetEntryData(TableBuilder.TableEntry entry, System.Int32 length, byte[] data, System.Int32 tag)
	{
		// Tables under 100 bytes and the one special tag are stored raw only while compressEnabled
		// is set; every other case goes through compression.
		if (compressEnabled)
		{
			if (length < 100 || tag == FontUtilities.ToTag(StringTable.DecodeString(2109475094)))
			{
				entry.SetData(data);
				return;
			}
		}

		byte[] compressed = ZlibCodec.Compress(data);
		// The compressed copy is kept only when it is shorter than length: 500 bytes compressing
		// to 300 stores 300, while compressing to 520 stores the raw 500.
		entry.SetData(compressed.Length >= length ? data : compressed);
	}
	#endregion

	#region Nested Types

	private sealed partial class TableEntry
	{
		#region Constructors

		public TableEntry()
		{
		}

		#endregion
        #region Fields

        private System.Int64 tag;

        /// <summary>
        /// Length before compression, summed into the size field of the header.
        /// </summary>
        private System.Int64 originalLength;

        private System.Int64 checksum;

        /// <summary>
        /// Bytes as stored, either raw or compressed, set by SetEntryData.
        /// </summary>
        private byte[] data;

        #endregion
    }
	#endregion
}
