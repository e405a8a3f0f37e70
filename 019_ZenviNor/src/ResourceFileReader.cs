/*
 * Reads a binary resource that holds either one table directory or a collection of them, then
 * parses named tables per key into case-insensitive caches and either builds a TextLayout5 or
 * writes a reduced copy. Each entry point opens a fresh stream from the StreamSource3, stores a
 * new BinaryStreamReader in the shared `reader` field, and calls EnsureTableMap before any table
 * reader. The table readers locate their data through that map, and each parses a table only once
 * per key. SaveItem rebuilds glyph data through GlyphLoader and patches the glyph counts.
 * WriteItem then emits a directory and its tables in two passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ResourceFileReader
{
	/// <summary>
	/// Origin of every stream this instance opens; TextLayout5 objects built here record it as
	/// their host, and SaveItem and BuildLayout reject a layout whose host is a different object.
	/// </summary>
	private StreamSource3 source;

	/// <summary>
	/// Created on first use and then reused, so the short-format flag passed to it comes from the
	/// first key that SaveItem or BuildLayout sees.
	/// </summary>
	private GlyphLoader glyphLoader;

	/// <summary>
	/// Replaced on each entry point with a reader over a newly opened stream; the Read* helpers use
	/// whatever reader is current, so they are only valid inside that stream's using block.
	/// </summary>
	private BinaryStreamReader reader;

	/// <summary>
	/// Key to AttributeMap of tag to TaggedRecord; every FindLocator, GetLocator and SeekToRecord
	/// lookup depends on the entry EnsureTableMap adds here.
	/// </summary>
	private IDictionary tableMaps;

	private IDictionary fontHeaders;

	private IDictionary hheaTables;

	private IDictionary versionedRecords;

	private IDictionary valueTables;

	private IDictionary imageHeaders;

	private IDictionary frameCaches;

	private IDictionary resourceIndexes;

	private IDictionary compressedTables;

	private CadBinaryWriter2 writer;

	/// <summary>
	/// The three output buffers are produced by GlyphLoader in SaveItem and consumed by
	/// WriteTables, so they only hold data after a SaveItem call.
	/// </summary>
	private MemoryStream locaStream;

	private MemoryStream glyphStream;

	private MemoryStream compositeStream;

	/// <summary>
	/// Set by ReadCollectionHeader and read by ReadCollectionItems, which must run after it on the
	/// same reader.
	/// </summary>
	private int collectionCount;

	/// <summary>
	/// Maps each name found in a collection member's value table to that member's directory offset,
	/// letting EnsureTableMap find a key inside a collection.
	/// </summary>
	private readonly IDictionary keyOffsets;

	private uint[] collectionOffsets;

	/// <summary>
	/// Tags always written to the output directory when present; their order is the order of the
	/// directory records.
	/// </summary>
	private static readonly string[] primaryTags;

	/// <summary>
	/// Extra tags added to the directory only when includeTables is true.
	/// </summary>
	private static readonly string[] secondaryTags;

	/// <summary>
	/// Indexed by the number of directory records, so WriteDirectory can only handle counts within
	/// this array's length.
	/// </summary>
	private static readonly int[] entrySelectors;

	public ResourceFileReader(StreamSource3 source)
	{
		this.source = source;
		this.keyOffsets = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
		this.tableMaps = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
		this.fontHeaders = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
		this.hheaTables = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
		this.versionedRecords = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
		this.imageHeaders = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
		this.frameCaches = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
		this.resourceIndexes = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
		this.compressedTables = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
		this.valueTables = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
	}

	/// <summary>
	/// The stream is disposed before returning, so the layout keeps only parsed values and the host
	/// reference needed for later SaveItem or ExportItemData calls.
	/// </summary>
	public TextLayout5 Load(string key)
	{
		TextLayout5 result;
		using (Stream stream = this.source.GetStream())
		{
			TextLayout5 layout = this.Load(stream, key);
			layout.SetHost(this.source);
			result = layout;
		}
		return result;
	}

	private TextLayout5 Load(Stream stream, string key)
	{
		// An empty key falls back to the default looked-up key, the same one used for a
		// non-collection source.
		if (string.IsNullOrEmpty(key))
		{
			key = ResourceStrings2.GetString(-922976200);
		}
		this.reader = new BinaryStreamReader(stream);
		// The table map must exist first because every reader below seeks through it;
		// ReadFrameCache also needs the hhea and versioned records read before it.
		this.EnsureTableMap(key);
		this.ReadFontHeader(key);
		ValueTable descriptor = this.ReadValueTable(key);
		this.ReadImageHeader(key);
		this.ReadHheaTable(key);
		this.ReadVersionedRecord(key);
		this.ReadFrameCache(key);
		this.ReadResourceIndex(key);
		// Added only when the tag exists; CreateLayout treats a missing entry as absent.
		this.ReadCompressedTable(key);
		return this.CreateLayout(descriptor, key);
	}

	/// <summary>
	/// Lists the entries the source contains: an empty array when it has no data, collection
	/// members when it starts with a collection header, the value-table pairs of a single directory
	/// otherwise, and null when neither structure is recognised.
	/// </summary>
	internal FontEntry[] ReadResourceNodes()
	{
		if (!this.source.HasData())
		{
			return new FontEntry[0];
		}
		Stream stream = this.source.GetStream();
		FontEntry[] result;
		try
		{
			this.reader = new BinaryStreamReader(stream);
			if (this.ReadCollectionHeader())
			{
				FontEntry[] entries = this.ReadCollectionItems();
				for (int i = 0; i < entries.Length; i++)
				{
					FontEntry entry = entries[i];
					entry.SetSource(this.source);
					entry.SetIsCollectionMember(true);
				}
				result = entries;
			}
			else if (this.TryReadTableMap(0, ResourceStrings2.GetString(-922976200)))
			{
				FontEntry[] entries = this.ReadValueTable(ResourceStrings2.GetString(-922976200)).GetPairs();
				for (int i = 0; i < entries.Length; i++)
				{
					FontEntry entry = entries[i];
					entry.SetSource(this.source);
					entry.SetIsCollectionMember(false);
					// Only file-backed sources give a file name; other sources clear it.
					FileStreamSource2 fileSource = this.source as FileStreamSource2;
					if (fileSource != null)
					{
						entry.SetFileName(Path.GetFileName(fileSource.GetPath()));
					}
					else
					{
						entry.SetFileName(null);
					}
				}
				result = entries;
			}
			else
			{
				result = null;
			}
		}
		finally
		{
			if (stream != null)
			{
				stream.Dispose();
			}
		}
		return result;
	}

	internal void SaveItem(TextLayout5 layout, SortedKeyValueList codes, SortedKeyValueList glyphs, Stream output, bool includeTables, bool copyRaw)
	{
		if (layout == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922975763));
		}
		if (glyphs == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922975758));
		}
		if (output == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922975801));
		}
		if (!ReferenceEquals(layout.GetHost(), this.source))
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922975796));
		}
		// Raw copying, or any compact layout, bypasses parsing and copies the whole host stream
		// unchanged.
		if (copyRaw || layout.GetIsCompact())
		{
			using (Stream input = layout.GetHost().GetStream())
			{
				BinaryUtil.CopyStream(input, output);
				return;
			}
		}
		using (Stream stream = this.source.GetStream())
		{
			this.reader = new BinaryStreamReader(stream);
			this.EnsureTableMap(layout.GetTertiaryName());
			this.ReadFontHeader(layout.GetTertiaryName());
			this.ReadHheaTable(layout.GetTertiaryName());
			this.ReadVersionedRecord(layout.GetTertiaryName());
			this.ReadFrameCache(layout.GetTertiaryName());
			// The resource index and compressed table are needed only when the extra tables are
			// written.
			if (includeTables)
			{
				this.ReadResourceIndex(layout.GetTertiaryName());
				this.ReadCompressedTable(layout.GetTertiaryName());
			}
		}
		// An index-to-location format of 0 selects the short format for GlyphLoader.
		bool shortFormat = ((FontHeader)this.fontHeaders[layout.GetTertiaryName()]).indexToLocFormat == 0;
		if (this.glyphLoader == null)
		{
			this.glyphLoader = new GlyphLoader(this.source, shortFormat);
		}
		// GlyphLoader builds new tables from the two located records and the frame cache, limited
		// to the requested glyphs, and returns how many it wrote.
		ushort count = (ushort)this.glyphLoader.BuildGlyphTable(this.GetLocator(ResourceStrings2.GetString(-923530440), layout.GetTertiaryName()), this.GetLocator(ResourceStrings2.GetString(-923530445), layout.GetTertiaryName()), (FrameCache)this.frameCaches[layout.GetTertiaryName()], glyphs);
		// A mismatch means some requested glyph could not be placed, so writing stops before any
		// output is produced.
		if (count != glyphs.GetCount())
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-923521586));
		}
		this.locaStream = this.glyphLoader.GetLocaStream();
		this.glyphStream = this.glyphLoader.GetGlyphStream();
		this.compositeStream = this.glyphLoader.GetCompositeStream();
		((VersionedRecord)this.versionedRecords[layout.GetTertiaryName()]).numGlyphs = count;
		((HheaTable)this.hheaTables[layout.GetTertiaryName()]).NumberOfHMetrics = count;
		if (includeTables)
		{
			((ResourceIndex2)this.resourceIndexes[layout.GetTertiaryName()]).AddOrUpdate(codes);
			CompressedDictionaryTable compressedTable = (CompressedDictionaryTable)this.compressedTables[layout.GetTertiaryName()];
			if (compressedTable != null)
			{
				compressedTable.Compact(glyphs);
			}
		}
		this.WriteItem(includeTables, output, layout.GetTertiaryName());
	}

	/// <summary>
	/// Only the table map and font header are parsed; the glyph data itself is read by GlyphLoader
	/// from the source using the two located records.
	/// </summary>
	internal Hashtable BuildLayout(TextLayout5 layout, SortedKeyValueList glyphs, int classVersion, int mergedVersion, Hashtable styles)
	{
		if (layout == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922975864));
		}
		if (glyphs == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922975843));
		}
		if (!ReferenceEquals(layout.GetHost(), this.source))
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922975796));
		}
		using (Stream stream = this.source.GetStream())
		{
			this.reader = new BinaryStreamReader(stream);
			this.EnsureTableMap(layout.GetTertiaryName());
			this.ReadFontHeader(layout.GetTertiaryName());
		}
		bool shortFormat = ((FontHeader)this.fontHeaders[layout.GetTertiaryName()]).indexToLocFormat == 0;
		if (this.glyphLoader == null)
		{
			this.glyphLoader = new GlyphLoader(this.source, shortFormat);
		}
		return this.glyphLoader.ReadGlyphs(this.GetLocator(ResourceStrings2.GetString(-923530440), layout.GetTertiaryName()), this.GetLocator(ResourceStrings2.GetString(-923530445), layout.GetTertiaryName()), glyphs, classVersion, mergedVersion, styles);
	}

	private void ReadCompressedTable(string key)
	{
		// The compressed table is optional, so a missing tag is skipped instead of raising the
		// GetLocator error.
		if (!this.compressedTables.Contains(key) && this.FindLocator(ResourceStrings2.GetString(-923530268), key) != null)
		{
			this.SeekToRecord(ResourceStrings2.GetString(-923530268), key);
			this.compressedTables.Add(key, new CompressedDictionaryTable(this.reader));
		}
	}

	/// <summary>
	/// Returns the record count of a directory header, or -1 when the leading version is neither
	/// accepted value; the three remaining 16-bit fields are read only to advance the stream.
	/// </summary>
	private int ReadTableDirectoryHeader()
	{
		int version = this.reader.ReadBigEndianInt32();
		if (version != 65536 && version != 1330926671)
		{
			return -1;
		}
		ushort result = this.reader.ReadBigEndianUInt16();
		this.reader.ReadBigEndianUInt16();
		this.reader.ReadBigEndianUInt16();
		this.reader.ReadBigEndianUInt16();
		return (int)result;
	}

	/// <summary>
	/// Tries, in order, a cached collection offset for the key, a collection header, then a lone
	/// directory at position 0; throws if the chosen directory cannot be parsed.
	/// </summary>
	private void EnsureTableMap(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			key = ResourceStrings2.GetString(-922976200);
		}
		if (!this.tableMaps.Contains(key))
		{
			if (this.keyOffsets.Contains(key))
			{
				uint offset = (uint)this.keyOffsets[key];
				if (!this.TryReadTableMap((int)offset, key))
				{
					throw new InvalidOperationException(ResourceStrings2.GetString(-923521655));
				}
			}
			else if (this.ReadCollectionHeader())
			{
				// Filling keyOffsets here is what makes the lookup on the next line possible.
				this.ReadCollectionItems();
				uint offset2 = (uint)this.keyOffsets[key];
				if (!this.TryReadTableMap((int)offset2, key))
				{
					throw new InvalidOperationException(ResourceStrings2.GetString(-923521655));
				}
			}
			else if (!this.TryReadTableMap(0, key))
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-923521686));
			}
		}
	}

	/// <summary>
	/// Fails without caching when the header is invalid or the required tag is missing, so a later
	/// call can retry at a different position.
	/// </summary>
	private bool TryReadTableMap(int position, string key)
	{
		if (!this.tableMaps.Contains(key))
		{
			this.reader.GetBaseStream().Position = (long)position;
			int count = this.ReadTableDirectoryHeader();
			if (count <= 0)
			{
				return false;
			}
			AttributeMap map = new AttributeMap();
			for (int i = 0; i < count; i++)
			{
				TaggedRecord record = new TaggedRecord(this.reader);
				map.Add(record.GetName(), record);
			}
			// A directory lacking this tag is not accepted as a table map.
			if (!map.Contains(ResourceStrings2.GetString(-923530440)))
			{
				return false;
			}
			this.tableMaps.Add(key, map);
		}
		return true;
	}

	private void ReadFontHeader(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			key = ResourceStrings2.GetString(-922976200);
		}
		if (!this.fontHeaders.Contains(key))
		{
			this.SeekToRecord(ResourceStrings2.GetString(-923530704), key);
			this.fontHeaders.Add(key, new FontHeader(this.reader));
		}
	}

	private void ReadHheaTable(string key)
	{
		if (!this.hheaTables.Contains(key))
		{
			this.SeekToRecord(ResourceStrings2.GetString(-923530747), key);
			this.hheaTables.Add(key, new HheaTable(this.reader));
		}
	}

	private void ReadVersionedRecord(string key)
	{
		if (!this.versionedRecords.Contains(key))
		{
			this.SeekToRecord(ResourceStrings2.GetString(-923530721), key);
			this.versionedRecords.Add(key, new VersionedRecord(this.reader));
		}
	}

	private ValueTable ReadValueTable(string key)
	{
		if (!this.valueTables.Contains(key))
		{
			this.SeekToRecord(ResourceStrings2.GetString(-923301175), key);
			int offset = (int)this.reader.GetBaseStream().Position;
			this.valueTables.Add(key, this.ReadValueTableAt(offset));
		}
		return (ValueTable)this.valueTables[key];
	}

	private void ReadImageHeader(string key)
	{
		if (!this.imageHeaders.Contains(key))
		{
			this.SeekToRecord(ResourceStrings2.GetString(-923525336), key);
			this.imageHeaders.Add(key, new ImageHeader5(this.reader));
		}
	}

	/// <summary>
	/// The frame cache is sized from NumberOfHMetrics and numGlyphs, so both tables must already be
	/// cached for the key.
	/// </summary>
	private void ReadFrameCache(string key)
	{
		if (!this.frameCaches.Contains(key))
		{
			if (this.hheaTables[key] == null)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-923521757));
			}
			if (this.versionedRecords[key] == null)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-923521769));
			}
			this.SeekToRecord(ResourceStrings2.GetString(-923530742), key);
			this.frameCaches.Add(key, new FrameCache(this.reader, ((HheaTable)this.hheaTables[key]).NumberOfHMetrics, ((VersionedRecord)this.versionedRecords[key]).numGlyphs));
		}
	}

	private void ReadResourceIndex(string key)
	{
		if (!this.resourceIndexes.Contains(key))
		{
			this.SeekToRecord(ResourceStrings2.GetString(-923530709), key);
			this.resourceIndexes.Add(key, new ResourceIndex2(this.reader));
		}
	}

	/// <summary>
	/// Copies the font header's unit and bounding values, then picks vertical metrics from either
	/// the image header or the hhea table using a plausibility band around the scale.
	/// </summary>
	private TextLayout5 CreateLayout(ValueTable descriptor, string key)
	{
		TextLayout5 layout = new TextLayout5();
		FontHeader header = (FontHeader)this.fontHeaders[key];
		layout.SetScale(header.unitsPerEm);
		layout.SetWidth(header.xMin);
		layout.SetHeight(header.yMin);
		layout.SetWeight(header.xMax);
		layout.SetOffset(header.yMax);
		// When this tag is present the layout is compact; the record's offset is used to read a
		// FontResource that decides the read-only flag.
		TaggedRecord rawRecord = this.FindLocator(ResourceStrings2.GetString(-923521660), key);
		if (rawRecord != null)
		{
			layout.SetIsCompact(true);
			this.reader.GetBaseStream().Position = (long)rawRecord.GetCount();
			FontResource resource = new FontResource(this.reader);
			layout.SetIsReadOnly(resource.HasResolvedTarget());
		}
		ImageHeader5 imageHeader = (ImageHeader5)this.imageHeaders[key];
		// Band of plausible line heights: for a scale of 1000 the bounds are about 555.6 and 1800.
		float lowerBound = layout.GetScale() / 1.8f;
		float upperBound = layout.GetScale() * 1.8f;
		int scaleDifference = imageHeader.ScaleX - imageHeader.ScaleY;
		// With Stamp 800 and Index 200 the sum is 1000, inside that band, so the image-header
		// values can be used.
		int stampSum = imageHeader.Stamp + imageHeader.Index;
		bool stampInRange = stampSum < upperBound && stampSum > lowerBound;
		layout.LoadDescriptor(descriptor);
		HheaTable hhea = (HheaTable)this.hheaTables[key];
		// The hhea values win when both ScaleX and ScaleY are zero or the Stamp plus Index sum
		// falls outside the band.
		bool useHhea = (imageHeader.ScaleX == 0 && imageHeader.ScaleY == 0) || !stampInRange;
		layout.SetAscent(useHhea ? hhea.Ascender : imageHeader.Stamp);
		layout.SetDescent(useHhea ? -hhea.Descender : imageHeader.Index);
		layout.SetLineGap((!useHhea && layout.GetIsCompact()) ? imageHeader.Stamp + imageHeader.Index : hhea.Ascender - hhea.Descender + hhea.LineGap);
		// When every candidate looks implausible, the font header's bounding box is used and the
		// scale is reset to its height, for example yMax 900 and yMin -300 give a line gap and
		// scale of 1200.
		if (imageHeader.ScaleY > 0 && (scaleDifference > upperBound || scaleDifference < lowerBound) && !stampInRange && (layout.GetLineGap() == 0 || layout.GetLineGap() > upperBound || layout.GetLineGap() < lowerBound))
		{
			layout.SetAscent(header.yMax);
			layout.SetDescent(-header.yMin);
			layout.SetLineGap(layout.GetAscent() + layout.GetDescent());
			layout.SetScale(layout.GetLineGap());
		}
		else if (hhea.Descender > 0)
		{
			layout.SetAscent(header.yMax);
			layout.SetDescent(-header.yMin);
			layout.SetLineGap(layout.GetAscent() + layout.GetDescent());
		}
		// Converts the caret slope to degrees: run 0 gives 0, and run 1 with rise 1 gives -45.
		layout.SetRatio((float)(-Math.Atan2((double)hhea.CaretSlopeRun, (double)hhea.CaretSlopeRise) * 180.0 / 3.1415926535897931));
		layout.SetLeading(imageHeader.OriginX);
		layout.SetKerning(imageHeader.OriginY);
		layout.SetMargin(imageHeader.Top);
		layout.SetIndent(imageHeader.Bottom);
		layout.SetTracking(imageHeader.MinY);
		layout.SetPadding(imageHeader.MaxY);
		// Mode 0 takes style bits from the font header; any other mode builds them from the image
		// header.
		layout.SetOptions((imageHeader.Mode == 0) ? header.GetMacStyle() : imageHeader.BuildFlags());
		CompressedDictionaryTable compressedTable = (CompressedDictionaryTable)this.compressedTables[key];
		if (compressedTable != null)
		{
			layout.SetMaximum(compressedTable.majorValue);
			layout.SetFallback(compressedTable.minorValue);
		}
		layout.SetPayload(imageHeader.Padding);
		layout.SetMinimum(imageHeader.Rotation);
		// Style flags found in the secondary name are added on top of the header-derived options.
		if (BinaryUtil.ContainsText(layout.GetSecondaryName(), ResourceStrings2.GetString(-923526789), true))
		{
			layout.SetOptions(layout.GetOptions() | FontStyle3.Bold);
		}
		if (BinaryUtil.ContainsText(layout.GetSecondaryName(), ResourceStrings2.GetString(-923521283), true))
		{
			layout.SetOptions(layout.GetOptions() | FontStyle3.Italic);
		}
		layout.SetStride(imageHeader.Gain);
		layout.SetDepth(imageHeader.Bias);
		FrameCache frameCache = (FrameCache)this.frameCaches[key];
		ResourceIndex2 resourceIndex = (ResourceIndex2)this.resourceIndexes[key];
		layout.SetWidthMap(resourceIndex.ResolveValue(frameCache));
		layout.SetScheme(resourceIndex);
		// Enabled only when bit value 4 is set and 8 is clear: Stride 4 gives true, Stride 12
		// gives false.
		layout.SetIsEnabled((imageHeader.Stride & 4) != 0 && (imageHeader.Stride & 8) == 0);
		return layout;
	}

	private void SeekToRecord(string tag, string key)
	{
		TaggedRecord record = this.GetLocator(tag, key);
		// TaggedRecord.GetCount holds the record's byte offset in the source stream.
		this.reader.GetBaseStream().Position = (long)record.GetCount();
	}

	internal TaggedRecord GetLocator(string tag, string key)
	{
		TaggedRecord record = this.FindLocator(tag, key);
		if (record == null)
		{
			throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923521344), tag));
		}
		return record;
	}

	/// <summary>
	/// Returns whatever the key's map holds for the tag; callers treat null as the tag being
	/// absent. The key's table map must already be loaded.
	/// </summary>
	internal TaggedRecord FindLocator(string tag, string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			key = ResourceStrings2.GetString(-922976200);
		}
		return (TaggedRecord)((AttributeMap)this.tableMaps[key])[tag];
	}

	/// <summary>
	/// Reads the record's flags value as a byte length starting at its offset, from a freshly
	/// opened stream.
	/// </summary>
	internal byte[] ReadRawBytes(string tag, string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			key = ResourceStrings2.GetString(-922976200);
		}
		TaggedRecord record = this.GetLocator(tag, key);
		byte[] result;
		using (Stream stream = this.source.GetStream())
		{
			this.reader = new BinaryStreamReader(stream);
			this.reader.GetBaseStream().Position = (long)record.GetCount();
			result = this.reader.ReadBytes(record.flags);
		}
		return result;
	}

	/// <summary>
	/// Writes the directory header and records and returns where table data starts, which is the
	/// current position plus 16 bytes per record: from position 0 with 10 records that is 12 + 160
	/// = 172.
	/// </summary>
	private int WriteDirectory(bool includeTables, string key)
	{
		this.writer.WriteInt32(65536);
		List<TaggedRecord> records = new List<TaggedRecord>();
		this.CollectRecords(ResourceFileReader.primaryTags, records, key);
		if (includeTables)
		{
			this.CollectRecords(ResourceFileReader.secondaryTags, records, key);
		}
		this.writer.WriteInt16(records.Count);
		int entrySelector = ResourceFileReader.entrySelectors[records.Count];
		// For a table entry of 3, searchRange is 128; with 10 records rangeShift is then 160 - 128
		// = 32.
		int searchRange = (1 << entrySelector) * 16;
		this.writer.WriteInt16(searchRange);
		this.writer.WriteInt16(entrySelector);
		int rangeShift = records.Count * 16 - searchRange;
		this.writer.WriteInt16(rangeShift);
		int dataOffset = (int)this.writer.GetStream().Position + records.Count * 16;
		foreach (TaggedRecord record in records)
		{
			record.Write(this.writer);
		}
		return dataOffset;
	}

	private void CollectRecords(string[] tags, List<TaggedRecord> addHere, string key)
	{
		foreach (string tag in tags)
		{
			TaggedRecord record = this.FindLocator(tag, key);
			if (record != null)
			{
				addHere.Add(record);
			}
		}
	}

	/// <summary>
	/// Copies unchanged tables from the source and writes the rebuilt buffers, in a fixed order
	/// that sets the data layout of the output; each write updates the record used by the second
	/// directory pass.
	/// </summary>
	private void WriteTables(bool includeTables, string key)
	{
		using (Stream stream = this.source.GetStream())
		{
			this.reader = new BinaryStreamReader(stream);
			this.CopyRecord(ResourceStrings2.GetString(-923530704), key);
			this.WriteStreamRecord(ResourceStrings2.GetString(-923530747), ((HheaTable)this.hheaTables[key]).ToStream(), key);
			this.WriteStreamRecord(ResourceStrings2.GetString(-923530721), ((VersionedRecord)this.versionedRecords[key]).ToStream(), key);
			this.WriteStreamRecord(ResourceStrings2.GetString(-923530742), this.compositeStream, key);
			this.CopyRecord(ResourceStrings2.GetString(-923530321), key);
			this.CopyRecord(ResourceStrings2.GetString(-923530349), key);
			this.CopyRecord(ResourceStrings2.GetString(-923522022), key);
			this.WriteStreamRecord(ResourceStrings2.GetString(-923530440), this.locaStream, key);
			this.WriteStreamRecord(ResourceStrings2.GetString(-923530445), this.glyphStream, key);
			// Without includeTables the optional tables are left out, matching the shorter
			// directory written for that case.
			if (!includeTables)
			{
				return;
			}
			this.CopyRecord(ResourceStrings2.GetString(-923525336), key);
			this.CopyRecord(ResourceStrings2.GetString(-923301175), key);
			this.WriteStreamRecord(ResourceStrings2.GetString(-923530709), ((ResourceIndex2)this.resourceIndexes[key]).ToStream(), key);
			CompressedDictionaryTable compressedTable = (CompressedDictionaryTable)this.compressedTables[key];
			if (compressedTable != null)
			{
				this.WriteStreamRecord(ResourceStrings2.GetString(-923530268), compressedTable.ToStream(), key);
			}
		}
	}

	/// <summary>
	/// Rewrites the cached record in place with the new offset, checksum and length, so the key's
	/// table map now describes the output layout; only the first data.Length bytes of the buffer
	/// are used.
	/// </summary>
	private void WriteStreamRecord(string tag, MemoryStream data, string key)
	{
		TaggedRecord record = this.GetLocator(tag, key);
		record.SetCount((int)this.writer.GetStream().Position);
		this.writer.WriteBytes(data.GetBuffer(), 0, (int)data.Length);
		record.version = TaggedRecord.ComputeChecksum(data.GetBuffer(), 0, (int)data.Length);
		record.flags = (int)data.Length;
		this.AlignWriter();
	}

	/// <summary>
	/// Tags absent from the source are skipped, matching CollectRecords, which also leaves them out
	/// of the directory.
	/// </summary>
	private void CopyRecord(string tag, string key)
	{
		TaggedRecord record = this.FindLocator(tag, key);
		if (record == null)
		{
			return;
		}
		this.reader.GetBaseStream().Position = (long)record.GetCount();
		byte[] data = this.reader.ReadBytes(record.flags);
		record.SetCount((int)this.writer.GetStream().Position);
		this.writer.WriteBytes(data, 0, data.Length);
		this.AlignWriter();
	}

	/// <summary>
	/// Each table is followed by alignment to 4 bytes before the next one starts.
	/// </summary>
	private void AlignWriter()
	{
		BinaryUtil.AlignStreamPosition(this.writer.GetStream(), 4);
	}

	/// <summary>
	/// Always rewinds to 0, then checks a 4-character tag and one of two versions; returns false
	/// without changing state if either check fails.
	/// </summary>
	private bool ReadCollectionHeader()
	{
		this.reader.GetBaseStream().Position = 0L;
		if (new string(this.reader.ReadAsciiChars(4)) != ResourceStrings2.GetString(-923521360))
		{
			return false;
		}
		int version = this.reader.ReadBigEndianInt32();
		if (version != 65536 && version != 131072)
		{
			return false;
		}
		this.collectionCount = this.reader.ReadBigEndianInt32();
		Stream baseStream = this.reader.GetBaseStream();
		// Every offset needs 4 bytes, so a count of 3 requires at least 12 bytes to remain;
		// negative or oversized counts throw.
		if (this.collectionCount < 0 || (long)this.collectionCount * 4L > baseStream.Length - baseStream.Position)
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-923521403));
		}
		this.collectionOffsets = new uint[this.collectionCount];
		for (int i = 0; i < this.collectionCount; i++)
		{
			this.collectionOffsets[i] = this.reader.ReadBigEndianUInt32();
		}
		// The later version carries three extra 32-bit fields after the offsets, which are read
		// and discarded.
		if (131072 == version)
		{
			this.reader.ReadBigEndianUInt32();
			this.reader.ReadBigEndianUInt32();
			this.reader.ReadBigEndianUInt32();
		}
		return true;
	}

	/// <summary>
	/// For each member directory, parses its value table, records every name under the member's
	/// offset in keyOffsets, and collects the member's entries.
	/// </summary>
	private FontEntry[] ReadCollectionItems()
	{
		if (this.collectionCount <= 0)
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-923521403));
		}
		List<FontEntry> list = new List<FontEntry>();
		for (int i = 0; i < this.collectionCount; i++)
		{
			this.reader.GetBaseStream().Position = (long)this.collectionOffsets[i];
			int count = this.ReadTableDirectoryHeader();
			if (count <= 0)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-923521403));
			}
			for (int j = 0; j < count; j++)
			{
				TaggedRecord record = new TaggedRecord(this.reader);
				if (record.GetName() == ResourceStrings2.GetString(-923301175))
				{
					int position = record.GetCount();
					this.reader.GetBaseStream().Position = (long)position;
					ValueTable valueTable = this.ReadValueTableAt(position);
					foreach (string name in valueTable.GetAllValues((FontStyle)4))
					{
						this.keyOffsets[name] = this.collectionOffsets[i];
					}
					FontEntry[] entries = valueTable.GetPairs();
					if (entries != null)
					{
						list.AddRange(entries);
					}
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Expects the stream to already be at offset; string data is read from offset + stringOffset +
	/// recordOffset, for example 1000 + 30 + 12 = 1042.
	/// </summary>
	private ValueTable ReadValueTableAt(int offset)
	{
		if (this.reader.ReadBigEndianUInt16() != 0)
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-923521383));
		}
		ushort count = this.reader.ReadBigEndianUInt16();
		ushort stringOffset = this.reader.ReadBigEndianUInt16();
		ValueTable valueTable = new ValueTable();
		for (int i = 0; i < (int)count; i++)
		{
			int platformId = (int)this.reader.ReadBigEndianUInt16();
			int encodingId = (int)this.reader.ReadBigEndianUInt16();
			int languageId = (int)this.reader.ReadBigEndianUInt16();
			int nameId = (int)this.reader.ReadBigEndianUInt16();
			int length = (int)this.reader.ReadBigEndianUInt16();
			int recordOffset = (int)this.reader.ReadBigEndianUInt16();
			Encoding encoding = null;
			// Platforms other than 0, 1 and 3, and unlisted platform 1 encodings, leave encoding
			// null, so that record is skipped.
			switch (platformId)
			{
			case 0:
				encoding = Encoding.BigEndianUnicode;
				break;
			case 1:
				if (encodingId == 2)
				{
					encoding = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321126));
				}
				else if (encodingId == 0 || encodingId == 1 || encodingId == 3 || encodingId == 25)
				{
					encoding = EncodingHelper2.GetEncoding(1252);
				}
				break;
			case 3:
				if (encodingId == 4)
				{
					encoding = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321126));
				}
				else if (encodingId == 0 || encodingId == 1 || encodingId == 10)
				{
					encoding = Encoding.BigEndianUnicode;
				}
				else
				{
					encoding = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923521468));
				}
				break;
			}
			if (encoding != null)
			{
				int position = (int)this.reader.GetBaseStream().Position;
				this.reader.GetBaseStream().Position = (long)(offset + (int)stringOffset + recordOffset);
				byte[] buffer = this.reader.ReadBytes(length);
				string text;
				// For this encoding, zero bytes are removed before decoding.
				if (encoding.BodyName == ResourceStrings2.GetString(-923321126))
				{
					byte[] array = new byte[buffer.Length];
					int used = 0;
					foreach (byte b in buffer)
					{
						if (b != 0)
						{
							array[used++] = b;
						}
					}
					text = encoding.GetString(array, 0, used);
				}
				else
				{
					text = encoding.GetString(buffer);
				}
				// The first string for a name id and language wins; later duplicates are ignored.
				if (valueTable.GetValue((FontStyle)nameId, languageId) == null)
				{
					valueTable.SetEntry((FontStyle)nameId, languageId, text);
				}
				// Restores the position so the next 12-byte record header is read from the right
				// place.
				this.reader.GetBaseStream().Position = (long)position;
			}
		}
		return valueTable;
	}

	/// <summary>
	/// Writes the directory once only to learn where data starts, writes the tables (which rewrite
	/// each record's offset, checksum and length), then rewinds and rewrites the directory with
	/// those values.
	/// </summary>
	private void WriteItem(bool includeTables, Stream output, string key)
	{
		this.writer = new CadBinaryWriter2(output);
		int dataOffset = this.WriteDirectory(includeTables, key);
		this.writer.GetStream().Position = (long)dataOffset;
		this.WriteTables(includeTables, key);
		this.writer.GetStream().Position = 0L;
		this.WriteDirectory(includeTables, key);
	}

	/// <summary>
	/// Only compact layouts carry this record; its bytes are copied from the host stream to the
	/// destination as one block.
	/// </summary>
	internal void ExportItemData(TextLayout5 layout, Stream destinationStream)
	{
		if (layout == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922975902));
		}
		if (destinationStream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922975881));
		}
		if (!layout.GetIsCompact())
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-923521489));
		}
		using (Stream stream = layout.GetHost().GetStream())
		{
			this.reader = new BinaryStreamReader(stream);
			this.EnsureTableMap(layout.GetTertiaryName());
			TaggedRecord record = this.FindLocator(ResourceStrings2.GetString(-923521660), layout.GetTertiaryName());
			if (record == null)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-923521505));
			}
			this.reader.GetBaseStream().Position = (long)record.GetCount();
			byte[] array = new byte[record.flags];
			this.reader.GetBaseStream().Read(array, 0, array.Length);
			destinationStream.Write(array, 0, array.Length);
		}
	}
}
