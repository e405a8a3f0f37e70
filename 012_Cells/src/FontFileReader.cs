/*
 * Reads TrueType/OpenType font files, both single fonts and font collections. It turns a chosen
 * face into a TextMeasurer4 description, and it writes subsetted copies of that face. Every public
 * entry point first creates `reader` over the source stream. It then calls SelectFace, which fills
 * `tables` with the chosen face's table directory; the Load* methods seek through that directory
 * to parse tables into the shared fields. BuildFontInfo and WriteFont read those fields
 * afterwards, so the loads must run first. Writing lays out a table directory, streams table
 * bodies after it, and then rewrites the directory with the offsets, lengths and checksums that
 * the writes recorded.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class FontFileReader
{
	/// <summary>
	/// Big-endian reader over the source stream. Each entry point replaces it, and every
	/// Seek/Load/Append call reads through it.
	/// </summary>
	private BigEndianReader reader;
	/// <summary>
	/// Table records of the currently selected face, keyed by tag; replaced by each
	/// ReadTableDirectory call.
	/// </summary>
	private SortedList tables;
	private HeadTable headTable;
	private HorizontalMetricsTable horizontalHeader;
	private VersionedRecord versionRecord;
	private LocalizedNameStore names;
	private FontTableHeader fontTableHeader;
	private GlyphTable glyphTable;
	private CmapTable cmapTable;
	private SymbolTableRecord symbolTable;
	private BigEndianWriter writer;
	/// <summary>
	/// Output tables built by GlyphLayoutBuilder in WriteFont and written by WriteTrueTypeTables in
	/// place of the source tables.
	/// </summary>
	private MemoryStream glyphData;
	private MemoryStream locationData;
	private MemoryStream metricsData;
	/// <summary>
	/// Data rebuilt by ByteCodeBuilder on the compact path; WriteCompactTables writes it in place
	/// of that table.
	/// </summary>
	private MemoryStream compactData;
	/// <summary>
	/// Tags written to the directory for a glyph-outline font, for a compact font, and additionally
	/// when includeCmap is set.
	/// </summary>
	private static readonly string[] trueTypeTableTags;
	private static readonly string[] compactTableTags;
	private static readonly string[] optionalTableTags;
	/// <summary>
	/// Index is the table count; the value is the largest e with 2^e ≤ count (e.g. 9 → 3). Counts 0
	/// to 20 are covered.
	/// </summary>
	private static readonly int[] entrySelectors;
	private DrawContext drawContext = new DrawContext();
	/// <summary>
	/// Full face name to that face's offset within a collection, filled by LoadCollectionFaces and
	/// used by SelectFace.
	/// </summary>
	private readonly Hashtable offsetsByName = CollectionFactory2.CreateHashtable();
	/// <summary>
	/// Family name to a Hashtable used as a set of that family's localized variant names (values
	/// are always 0).
	/// </summary>
	private readonly Hashtable familyNames = CollectionFactory2.CreateHashtable();
	private uint[] collectionOffsets;
	private int collectionCount;
	/// <summary>
	/// Position of the selected face in collectionOffsets; 0 for a single font.
	/// </summary>
	private int faceIndex;

	static FontFileReader()
	{
		trueTypeTableTags = new string[]
		{
			StringPool.Lookup(-187815933),
			StringPool.Lookup(-187839630),
			StringPool.Lookup(-187839673),
			StringPool.Lookup(-187839672),
			StringPool.Lookup(-187839651),
			StringPool.Lookup(-187839706),
			StringPool.Lookup(-187839701),
			StringPool.Lookup(-187839684),
			StringPool.Lookup(-187839743)
		};
		compactTableTags = new string[]
		{
			StringPool.Lookup(-187815933),
			StringPool.Lookup(-187839630),
			StringPool.Lookup(-187839673),
			StringPool.Lookup(-187839672),
			StringPool.Lookup(-187839734)
		};
		optionalTableTags = new string[]
		{
			StringPool.Lookup(-187839713),
			StringPool.Lookup(-187747854),
			StringPool.Lookup(-187839520),
			StringPool.Lookup(-187839499)
		};
		entrySelectors = new int[]
		{
			0,
			0,
			1,
			1,
			2,
			2,
			2,
			2,
			3,
			3,
			3,
			3,
			3,
			3,
			3,
			3,
			4,
			4,
			4,
			4,
			4
		};
	}

	/// <summary>
	/// Maps every character code in each segment of the font's HintEngine to its glyph id from the
	/// font's Glyphs. The segment count is half of GetSegmentCountX2 (e.g. 6 → 3 segments), and
	/// both segment ends are included.
	/// </summary>
	internal DrawContext BuildGlyphMap(TextMeasurer4 font)
	{
		DrawContext glyphMap = new DrawContext();
		for (int i = 0; i < font.HintEngine().GetSegmentCountX2() / 2; i++)
		{
			int startCode = font.HintEngine().GetStartCodes()[i];
			int endCode = font.HintEngine().GetEndCodes()[i];
			
			for (int j = startCode; j <= endCode; j++)
			{
				char c = (char)j;
				CharMapEntry entry = font.Glyphs().GetEntry((int)c);
				glyphMap.Set((int)c, entry.GetGlyphId());
			}
		}
		return glyphMap;
	}

	/// <summary>
	/// Writes the face named by font.FullName() to output. With copyOriginal it copies the source
	/// file unchanged. A compact face gets its compact table rebuilt for the given glyphs.
	/// Otherwise the glyph, location and metrics tables are rebuilt, with cmap-related tables
	/// optionally added.
	/// </summary>
	internal void WriteFont(TextMeasurer4 font, DrawContext charMap, DrawContext glyphs, Stream output, bool includeCmap, bool copyOriginal, bool retainGlyphIds)
	{
		if (font == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187839490));
		}
		if (glyphs == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187839549));
		}
		if (output == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187839532));
		}
		// The source stream stays open for the whole method, because AppendTable reads table
		// bodies from it while WriteTables runs.
		using (Stream stream = font.ActiveFile().OpenStream())
		{
			this.reader = new BigEndianReader(stream);
			this.SelectFace(font.FullName());
			if (copyOriginal)
			{
				Stream source = font.ActiveFile().OpenStream();
				try
				{
					IoUtil.CopyStream(source, output);
					// The return happens inside try, so the finally block still disposes the
					// second stream.
					return;
				}
				finally
				{
					if (source != null)
					{
						((IDisposable)source).Dispose();
					}
				}
			}
			if (font.IsRendering())
			{
				TableRecord record = this.FindTableRecord(StringPool.Lookup(-187839734));
				ByteCodeBuilder builder = new ByteCodeBuilder(this.reader, record.GetOffset(), record.GetLength(), glyphs);
				byte[] data = builder.Build();
				this.compactData = new MemoryStream(data);
				// Without includeCmap only the rebuilt table bytes are emitted, with no table
				// directory around them.
				if (includeCmap)
				{
					this.WriteTables(includeCmap, font.IsRendering(), output);
					return;
				}
				output.Write(data, 0, data.Length);
				return;
			}
			else
			{
				// The loads must run in this order: LoadLocaTable throws unless the horizontal
				// header and the version record are already loaded.
				this.LoadHeadTable();
				this.LoadHorizontalHeader();
				this.LoadCharacterMap();
				this.LoadLocaTable();
				if (includeCmap)
				{
					this.LoadGsubTable();
					this.LoadSymbolTable();
				}
				bool isShortFormat = this.headTable.IndexToLocFormat == 0;
				GlyphLayoutBuilder layoutBuilder = new GlyphLayoutBuilder(this.reader, isShortFormat, retainGlyphIds, this.glyphTable);
				// Build returns the number of glyphs written; the record and header counts below
				// are set from it before serialization.
				ushort glyphCount = (ushort)layoutBuilder.Build(this.FindTableRecord(StringPool.Lookup(-187839684)), this.FindTableRecord(StringPool.Lookup(-187839743)), glyphs);
				this.glyphData = layoutBuilder.GetGlyphData();
				this.locationData = layoutBuilder.GetLocationData();
				this.metricsData = layoutBuilder.GetMetricsData();
				this.versionRecord.SetFlags(glyphCount);
				// With retainGlyphIds the metric count comes from the builder's glyph count rather
				// than from the returned count.
				this.horizontalHeader.SetMetricCount(retainGlyphIds ? layoutBuilder.GetGlyphCount() : glyphCount);
				if (includeCmap)
				{
					this.cmapTable.SetSegments(charMap);
					if (!retainGlyphIds)
					{
						// The symbol table is only rebuilt when glyph ids are renumbered.
						this.symbolTable.ResetAndRebuild(glyphs);
					}
				}
				this.WriteTables(includeCmap, font.IsRendering(), output);
			}
		}
	}

	/// <summary>
	/// Loads only the head table of the selected face and returns the Hashtable produced by
	/// GlyphLayoutBuilder for the given glyphs, without writing anything.
	/// </summary>
	internal Hashtable BuildSubsetTables(TextMeasurer4 font, DrawContext glyphs, int glyphCount)
	{
		if (font == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187839527));
		}
		if (glyphs == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187839582));
		}
		using (Stream stream = font.ActiveFile().OpenStream())
		{
			this.reader = new BigEndianReader(stream);
			this.SelectFace(font.FullName());
			this.LoadHeadTable();
			bool isShortFormat = this.headTable.IndexToLocFormat == 0;
			GlyphLayoutBuilder layoutBuilder = new GlyphLayoutBuilder(this.reader, isShortFormat, false, this.glyphTable);
			return layoutBuilder.Build(this.FindTableRecord(StringPool.Lookup(-187839684)), this.FindTableRecord(StringPool.Lookup(-187839743)), glyphs, glyphCount);
		}
	}

	/// <summary>
	/// Writes the directory once to learn where table data starts. It then writes the table bodies,
	/// which update each record's offset, length and, for replaced tables, checksum. Finally it
	/// rewinds and writes the directory again with those values; the same records are collected
	/// both times, so it keeps its size.
	/// </summary>
	private void WriteTables(bool includeCmap, bool isCompact, Stream output)
	{
		this.writer = new BigEndianWriter(output);
		int dataOffset = this.WriteTableDirectory(includeCmap, isCompact);
		this.writer.GetStream().Position = (long)dataOffset;
		if (isCompact)
		{
			this.WriteCompactTables(includeCmap);
		}
		else
		{
			this.WriteTrueTypeTables(includeCmap);
		}
		this.writer.GetStream().Position = 0L;
		this.WriteTableDirectory(includeCmap, isCompact);
	}

	/// <summary>
	/// Writes the font header and table records and returns the offset just past them. For 9
	/// records, entrySelector is 3, searchRange is 8×16 = 128 and rangeShift is 9×16 − 128 = 16.
	/// Records are sorted before writing, and tags absent from the source are skipped.
	/// </summary>
	private int WriteTableDirectory(bool includeCmap, bool isCompact)
	{
		if (isCompact)
		{
			this.writer.WriteInt32(1330926671);
		}
		else
		{
			this.writer.WriteInt32(65536);
		}
		ArrayList records = new ArrayList();
		this.CollectTableRecords((!isCompact) ? trueTypeTableTags : compactTableTags, records);
		if (includeCmap)
		{
			this.CollectTableRecords(optionalTableTags, records);
		}
		records.Sort();
		this.writer.WriteUInt16((ushort)records.Count);
		int entrySelector = entrySelectors[records.Count];
		int searchRange = (1 << entrySelector) * 16;
		this.writer.WriteUInt16((ushort)searchRange);
		this.writer.WriteUInt16((ushort)entrySelector);
		int rangeShift = records.Count * 16 - searchRange;
		this.writer.WriteUInt16((ushort)rangeShift);
		// Each table record takes 16 bytes, so data begins right after the last record.
		int dataOffset = (int)this.writer.GetStream().Position + records.Count * 16;
		foreach (TableRecord record in records)
		{
			record.Write(this.writer);
		}
		return dataOffset;
	}

	private void CollectTableRecords(string[] tags, ArrayList records)
	{
		foreach (string tag in tags)
		{
			TableRecord record = this.FindTableRecord(tag);
			if (record != null)
			{
				records.Add(record);
			}
		}
	}

	/// <summary>
	/// The table directory lists tables in sorted order, but the bodies are laid out in this call
	/// order. Tables rebuilt in memory replace the source bytes; the others are copied unchanged.
	/// </summary>
	private void WriteTrueTypeTables(bool includeCmap)
	{
		this.AppendTable(StringPool.Lookup(-187815933));
		this.ReplaceTable(StringPool.Lookup(-187839630), this.horizontalHeader.ToMemoryStream());
		this.ReplaceTable(StringPool.Lookup(-187839673), this.versionRecord.ToMemoryStream());
		this.ReplaceTable(StringPool.Lookup(-187839672), this.metricsData);
		this.AppendTable(StringPool.Lookup(-187839651));
		this.AppendTable(StringPool.Lookup(-187839706));
		this.AppendTable(StringPool.Lookup(-187839701));
		this.ReplaceTable(StringPool.Lookup(-187839684), this.glyphData);
		this.ReplaceTable(StringPool.Lookup(-187839743), this.locationData);
		if (includeCmap)
		{
			this.AppendTable(StringPool.Lookup(-187839713));
			this.AppendTable(StringPool.Lookup(-187747854));
			this.ReplaceTable(StringPool.Lookup(-187839520), this.cmapTable.SaveToStream());
			this.ReplaceTable(StringPool.Lookup(-187839499), this.symbolTable.SaveToStream());
		}
	}

	/// <summary>
	/// On the compact path only the compact table is replaced; the cmap-related tables are copied
	/// from the source as they are.
	/// </summary>
	private void WriteCompactTables(bool includeCmap)
	{
		this.AppendTable(StringPool.Lookup(-187815933));
		this.AppendTable(StringPool.Lookup(-187839630));
		this.AppendTable(StringPool.Lookup(-187839673));
		this.AppendTable(StringPool.Lookup(-187839672));
		this.ReplaceTable(StringPool.Lookup(-187839734), this.compactData);
		if (includeCmap)
		{
			this.AppendTable(StringPool.Lookup(-187839713));
			this.AppendTable(StringPool.Lookup(-187747854));
			this.AppendTable(StringPool.Lookup(-187839520));
			this.AppendTable(StringPool.Lookup(-187839499));
		}
	}

	private void LoadSymbolTable()
	{
		this.SeekToTable(StringPool.Lookup(-187839499));
		this.symbolTable = new SymbolTableRecord(this.reader);
	}

	/// <summary>
	/// Each Load* method seeks to its table through SeekToTable, so that table must exist in
	/// `tables`.
	/// </summary>
	internal void LoadHeadTable()
	{
		this.SeekToTable(StringPool.Lookup(-187815933));
		this.headTable = new HeadTable(this.reader);
	}

	internal void LoadHorizontalHeader()
	{
		this.SeekToTable(StringPool.Lookup(-187839630));
		this.horizontalHeader = new HorizontalMetricsTable(this.reader);
	}

	internal void LoadCharacterMap()
	{
		this.SeekToTable(StringPool.Lookup(-187839673));
		this.versionRecord = new VersionedRecord(this.reader);
	}

	internal void LoadNameTable()
	{
		this.SeekToTable(StringPool.Lookup(-187747854));
		// The table's start position is kept because the name strings are addressed relative to
		// it.
		int tableOffset = (int)this.reader.GetStream().Position;
		this.ReadNameTable(tableOffset);
	}

	internal void LoadStyleTable()
	{
		this.SeekToTable(StringPool.Lookup(-187839713));
		this.fontTableHeader = new FontTableHeader(this.reader);
	}

	/// <summary>
	/// GlyphTable needs the metric count from the horizontal header and the flags from the version
	/// record, so both must be loaded first.
	/// </summary>
	internal void LoadLocaTable()
	{
		if (this.horizontalHeader == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-187839561));
		}
		if (this.versionRecord == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-187839589));
		}
		this.SeekToTable(StringPool.Lookup(-187839672));
		this.glyphTable = new GlyphTable(this.reader, this.horizontalHeader.GetMetricCount(), this.versionRecord.GetFlags());
	}

	internal void LoadGsubTable()
	{
		this.SeekToTable(StringPool.Lookup(-187839520));
		this.cmapTable = new CmapTable(this.reader);
	}

	/// <summary>
	/// Returns the absolute stream position of the first platform 3, encoding 0 or 1 subtable whose
	/// format is 4, or -1 if there is none. The table version must be 0. Each subtable record is
	/// platform (2 bytes), encoding (2 bytes) and offset (4 bytes), with the offset relative to the
	/// table start.
	/// </summary>
	internal int FindUnicodeCmapOffset()
	{
		this.SeekToTable(StringPool.Lookup(-187839520));
		int tableStart = (int)this.reader.GetStream().Position;
		if (this.reader.ReadUInt16() != 0)
		{
			throw new InvalidOperationException(StringPool.Lookup(-187828670));
		}
		ushort subtableCount = this.reader.ReadUInt16();
		for (int i = 0; i < (int)subtableCount; i++)
		{
			ushort platformId = this.reader.ReadUInt16();
			ushort encodingId = this.reader.ReadUInt16();
			int subtableOffset = this.reader.ReadInt32();
			if (platformId == 3 && (encodingId == 1 || encodingId == 0))
			{
				int position = (int)this.reader.GetStream().Position;
				int subtableStart = tableStart + subtableOffset;
				this.reader.GetStream().Position = (long)subtableStart;
				ushort format = this.reader.ReadUInt16();
				if (format == 4)
				{
					return subtableStart;
				}
				// Returns to the record list after a subtable that is not format 4, so the loop
				// keeps reading records.
				this.reader.GetStream().Position = (long)position;
			}
		}
		return -1;
	}

	/// <summary>
	/// Copies the loaded tables into a new TextMeasurer4. Callers must first load the head, name,
	/// style, horizontal header, version record, loca and cmap tables, as LoadFontFromStream does.
	/// </summary>
	internal TextMeasurer4 BuildFontInfo()
	{
		TextMeasurer4 font = new TextMeasurer4();
		font.Version(this.faceIndex);
		font.PixelHeight((int)this.headTable.XMin);
		font.Margin((int)this.headTable.YMin);
		font.Left((int)this.headTable.XMax);
		font.Right((int)this.headTable.YMax);
		font.StyleFlags((int)this.headTable.MacStyle);
		font.FamilyName(this.GetRequiredNameString(NameId.FontFamily));
		font.PostScriptName(this.GetRequiredNameString(NameId.FontSubfamily));
		font.FullName(this.GetRequiredNameString(NameId.FullName));
		font.StyleName(this.GetNameString(NameId.PostScriptName));
		TableRecord compactRecord = this.FindTableRecord(StringPool.Lookup(-187839734));
		// A face counts as compact only when the compact table exists and at least one of the two
		// glyph-outline tables is missing.
		if (compactRecord != null && (this.FindTableRecord(StringPool.Lookup(-187839684)) == null || this.FindTableRecord(StringPool.Lookup(-187839743)) == null))
		{
			font.IsRendering(true);
			ChecksumValidator validator = new ChecksumValidator(this.reader, compactRecord.GetOffset(), compactRecord.GetLength());
			validator.Validate();
			font.IsVertical(validator.HasVerticalLayout());
		}
		if (font.IsRendering())
		{
			// The fontTableHeader metrics are used only when their sum falls strictly inside a
			// band around CurrentPixelHeight. For 1000 the band is 555.6 to 1800, so a sum of 1200
			// qualifies. They are also rejected when both XAvgCharWidth and SubscriptXSize are 0.
			float minHeight = font.CurrentPixelHeight() / 1.8f;
			float maxHeight = font.CurrentPixelHeight() * 1.8f;
			int strikeoutSpan = this.fontTableHeader.StrikeoutSize + this.fontTableHeader.StrikeoutPosition;
			bool inRange = strikeoutSpan < maxHeight && strikeoutSpan > minHeight;
			bool useHorizontal = this.fontTableHeader.XAvgCharWidth == 0 && this.fontTableHeader.SubscriptXSize == 0 || !inRange;
			font.Ascender(useHorizontal ? (int)this.horizontalHeader.Ascender : this.fontTableHeader.StrikeoutSize);
			font.Descender(useHorizontal ? (-(int)this.horizontalHeader.Descender) : this.fontTableHeader.StrikeoutPosition);
			font.Tracking((!useHorizontal && font.IsRendering()) ? (this.fontTableHeader.StrikeoutSize + this.fontTableHeader.StrikeoutPosition) : (this.horizontalHeader.Ascender - this.horizontalHeader.Descender + this.horizontalHeader.LineGap));
		}
		else
		{
			font.Ascender((int)this.horizontalHeader.Ascender);
			font.Descender((int)Math.Abs(this.horizontalHeader.Descender));
			// Line spacing is ascender plus absolute descender plus absolute line gap; e.g. 1854 +
			// 434 + 67 = 2355.
			font.Tracking(font.Ascender() + font.Descender() + Math.Abs(this.horizontalHeader.LineGap));
		}
		// When the spacing is 0, it falls back to |Bottom − Left| and splits it 80/20; e.g. 1000
		// gives 800 and 200.
		if (font.Tracking() == 0)
		{
			font.Tracking(Math.Abs(font.Bottom() - font.Left()));
			font.Ascender((int)(font.Tracking() * 0.8));
			font.Descender((int)(font.Tracking() * 0.2));
		}
		// The caret slope converted to degrees and negated. A rise of 1 with a run of 0 gives 0; a
		// rise of 1000 with a run of 212 gives about −11.97.
		font.Zoom((float)(-Math.Atan2((double)this.horizontalHeader.CaretSlopeRun, (double)this.horizontalHeader.CaretSlopeRise) * 180.0 / 3.1415926535897931));
		font.Index((int)this.horizontalHeader.AdvanceWidthMax);
		font.UnitsPerEm(this.headTable.UnitsPerEm);
		font.Alignment((int)this.fontTableHeader.UnderlineThickness);
		font.Outline((int)this.fontTableHeader.LineGap);
		font.Scale((int)this.fontTableHeader.MinY);
		font.Padding((int)this.fontTableHeader.MaxY);
		font.Spacing((int)this.fontTableHeader.SlopeRun);
		font.Hinting((int)this.fontTableHeader.UnderlinePosition);
		font.Style(this.fontTableHeader.GetFontStyle());
		// Adds Bold when PostScriptName contains the pooled marker text, even if the style table
		// does not set it.
		if (IoUtil.ContainsText(font.PostScriptName(), StringPool.Lookup(-187813006), false))
		{
			font.Style(font.Style() | FontStyle.Bold);
		}
		font.Top((int)this.fontTableHeader.SubFamilyIndex);
		font.HeadTable(this.FindTableRecord(StringPool.Lookup(-187839684)));
		font.MetricsTable(this.FindTableRecord(StringPool.Lookup(-187839743)));
		this.FindTableRecord(StringPool.Lookup(-187839923));
		font.IsLongFormat(this.headTable.IndexToLocFormat == 0);
		font.Glyphs(this.cmapTable.GetCharMap(this.glyphTable, font.FamilyName()));
		font.HintEngine(this.cmapTable);
		// The resource table is sized one entry larger than the glyph map.
		font.CharMap(new ResourceTable(this.reader, this.FindTableRecord(StringPool.Lookup(-187839914)), font.Glyphs().Count + 1));
		font.OutlineTables(this.glyphTable);
		// True only when bit value 4 is set and bit value 8 is clear in NameTableOffset.
		font.IsCached((this.fontTableHeader.NameTableOffset & 4) != 0 && (this.fontTableHeader.NameTableOffset & 8) == 0);
		font.Source(this.fontTableHeader);
		return font;
	}

	/// <summary>
	/// Throws if the tag is not in the current directory, because the record lookup then returns
	/// null.
	/// </summary>
	internal void SeekToTable(string tag)
	{
		TableRecord record = this.FindTableRecord(tag);
		this.reader.GetStream().Position = (long)record.GetOffset();
	}

	internal TableRecord FindTableRecord(string tag)
	{
		return (TableRecord)this.tables[tag];
	}

	internal byte[] ReadTableBytes(string tag)
	{
		TableRecord record = this.FindTableRecord(tag);
		this.reader.GetStream().Position = (long)record.GetOffset();
		return this.reader.ReadBytes(record.GetLength());
	}

	internal string GetNameString(NameId nameId)
	{
		return this.names.GetName(nameId);
	}

	internal string GetRequiredNameString(NameId nameId)
	{
		string result;
		if ((result = this.GetNameString(nameId)) == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-187839909));
		}
		return result;
	}

	/// <summary>
	/// Writes the given stream at the current output position, recording in the tag's record its
	/// new offset, computed checksum and length. It then pads to a 4-byte boundary, so the next
	/// table starts aligned.
	/// </summary>
	internal void ReplaceTable(string tag, MemoryStream data)
	{
		TableRecord record = this.FindTableRecord(tag);
		record.SetOffset((int)this.writer.GetStream().Position);
		byte[] bytes = data.ToArray();
		this.writer.WriteBytes(bytes, 0, bytes.Length);
		record.SetChecksum(TableRecord.ComputeChecksum(bytes, 0, bytes.Length));
		record.SetLength((int)data.Length);
		this.AlignToFourBytes();
	}

	/// <summary>
	/// Copies a table from the source unchanged. The source offset must be read before SetOffset
	/// overwrites it; the length and checksum stay valid because the bytes are identical. A missing
	/// tag writes nothing.
	/// </summary>
	internal void AppendTable(string tag)
	{
		try
		{
			TableRecord record;
			if ((record = this.FindTableRecord(tag)) == null)
			{
				return;
			}
			this.reader.GetStream().Position = (long)record.GetOffset();
			byte[] bytes = this.reader.ReadBytes(record.GetLength());
			record.SetOffset((int)this.writer.GetStream().Position);
			this.writer.WriteBytes(bytes, 0, bytes.Length);
			this.AlignToFourBytes();
		}
		catch
		{
		}
	}

	internal void AlignToFourBytes()
	{
		IoUtil.AlignStream(this.writer.GetStream(), 4);
	}

	/// <summary>
	/// Lists the faces in a file. It returns an empty array when the source does not exist, and
	/// null when a single font has an unusable directory or no entries. Each returned entry is
	/// tagged with its source and with whether it came from a collection. Family names are recorded
	/// in familyNames as a side effect.
	/// </summary>
	internal FontFaceEntry[] LoadFontFaces(FileSourceBase source)
	{
		if (!source.Exists())
		{
			return new FontFaceEntry[0];
		}
		using (Stream stream = source.OpenStream())
		{
			this.reader = new BigEndianReader(stream);
			if (!this.ReadCollectionHeader())
			{
				if (this.ReadTableDirectory(0))
				{
					this.LoadNameTable();
					string family = this.names.GetName(NameId.FontFamily);
					string[] familyVariants = this.names.GetAllNames(NameId.FontFamily);
					string subfamily = this.names.GetName(NameId.FontSubfamily);
					try
					{
						if (IoUtil.IsNotNullOrEmpty(subfamily))
						{
							// For each of the two pooled subfamily names, DefaultFonts keeps the
							// largest file seen: the stored values change only when this stream is
							// longer.
							if (DiagnosticLog.DefaultFonts.GetPrimaryLength() < stream.Length && subfamily.ToLower() == StringPool.Lookup(-187844420))
							{
								DiagnosticLog.DefaultFonts.SetPrimaryFamily(family);
								DiagnosticLog.DefaultFonts.SetPrimaryLength(stream.Length);
								DiagnosticLog.DefaultFonts.SetPrimaryStyle(subfamily);
							}
							if (DiagnosticLog.DefaultFonts.GetSecondaryLength() < stream.Length && subfamily.ToLower() == StringPool.Lookup(-187747496))
							{
								DiagnosticLog.DefaultFonts.SetSecondaryFamily(family);
								DiagnosticLog.DefaultFonts.SetSecondaryLength(stream.Length);
								DiagnosticLog.DefaultFonts.SetSecondaryStyle(subfamily);
							}
						}
					}
					catch (Exception)
					{
					}
					if (IoUtil.IsNotNullOrEmpty(family) && familyVariants != null && familyVariants.Length > 0)
					{
						Hashtable variants = new Hashtable();
						// For a single font the family's variant set is replaced, whereas
						// LoadCollectionFaces merges into an existing set.
						this.familyNames[family] = variants;
						string[] variantNames = familyVariants;
						for (int i = 0; i < variantNames.Length; i++)
						{
							string key = variantNames[i];
							variants[key] = 0;
						}
					}
					FontFaceEntry[] faces = this.names.GetAllEntries();
					if (faces != null)
					{
						FontFaceEntry[] entries = faces;
						for (int i = 0; i < entries.Length; i++)
						{
							FontFaceEntry entry = entries[i];
							entry.SetSource(source);
							entry.SetFromCollection(false);
						}
						return faces;
					}
				}
				return null;
			}
			FontFaceEntry[] result = this.LoadCollectionFaces();
			for (int i = 0; i < result.Length; i++)
			{
				FontFaceEntry entry = result[i];
				entry.SetSource(source);
				entry.SetFromCollection(true);
			}
			return result;
		}
	}

	/// <summary>
	/// Returns true and fills collectionOffsets when the stream starts with the collection tag and
	/// one of the two accepted versions. The second version is followed by three 32-bit fields,
	/// which are skipped. The count is rejected if its 4-byte offsets would run past the stream
	/// end; e.g. a count of 3 needs 12 remaining bytes.
	/// </summary>
	private bool ReadCollectionHeader()
	{
		this.reader.GetStream().Position = 0L;
		if (new string(this.reader.ReadChars(4)) != StringPool.Lookup(-187839976))
		{
			return false;
		}
		int version = this.reader.ReadInt32();
		if (version != 65536 && version != 131072)
		{
			return false;
		}
		int count = this.reader.ReadInt32();
		Stream stream = this.reader.GetStream();
		if (count < 0 || (long)count * 4L > stream.Length - stream.Position)
		{
			return false;
		}
		this.collectionCount = count;
		this.collectionOffsets = new uint[this.collectionCount];
		int i = 0;
		while (i < this.collectionCount)
		{
			this.collectionOffsets[i] = this.reader.ReadUInt32();
			i++;
		}
		if (131072 == version)
		{
			this.reader.ReadUInt32();
			this.reader.ReadUInt32();
			this.reader.ReadUInt32();
		}
		return true;
	}

	/// <summary>
	/// Reads each face in the collection, skipping faces whose directory is invalid. It registers
	/// family variants and maps each full name to the face's offset; a later face with the same
	/// full name overwrites the earlier mapping. This leaves `tables` and `names` holding the last
	/// valid face.
	/// </summary>
	private FontFaceEntry[] LoadCollectionFaces()
	{
		if (this.collectionCount <= 0)
		{
			throw new InvalidOperationException(StringPool.Lookup(-187839763));
		}
		ArrayList faces = new ArrayList();
		for (int i = 0; i < this.collectionCount; i++)
		{
			if (this.ReadTableDirectory((int)this.collectionOffsets[i]))
			{
				this.LoadNameTable();
				string family = this.names.GetName(NameId.FontFamily);
				string[] familyVariants = this.names.GetAllNames(NameId.FontFamily);
				if (IoUtil.IsNotNullOrEmpty(family) && familyVariants != null && familyVariants.Length > 0)
				{
					if (!this.familyNames.ContainsKey(family))
					{
						this.familyNames[family] = new Hashtable();
					}
					Hashtable variants = (Hashtable)this.familyNames[family];
					string[] variantNames = familyVariants;
					for (int j = 0; j < variantNames.Length; j++)
					{
						string key = variantNames[j];
						variants[key] = 0;
					}
				}
				string[] fullNames = this.names.GetAllNames(NameId.FullName);
				foreach (string fullName in fullNames)
				{
					this.offsetsByName[fullName] = this.collectionOffsets[i];
				}
				FontFaceEntry[] entries = this.names.GetAllEntries();
				if (entries != null)
				{
					FontFileReader.AddRange(faces, entries);
				}
			}
		}
		return FontFileReader.ToArray(faces);
	}

	private void SetFaceIndex(uint offset)
	{
		this.faceIndex = 0;
		for (int i = 0; i < this.collectionOffsets.Length; i++)
		{
			if (offset == this.collectionOffsets[i])
			{
				this.faceIndex = i;
				return;
			}
		}
	}

	/// <summary>
	/// Parses the name table at the reader's position. The format must be 0, and each record is six
	/// 16-bit fields. A string lives at tableOffset + stringOffset + record offset; e.g. 1000 + 78
	/// + 10 reads from 1088. Records with an unlisted platform or encoding are skipped.
	/// </summary>
	private void ReadNameTable(int tableOffset)
	{
		if (this.reader.ReadUInt16() != 0)
		{
			throw new InvalidOperationException(StringPool.Lookup(-187839807));
		}
		ushort recordCount = this.reader.ReadUInt16();
		ushort stringOffset = this.reader.ReadUInt16();
		this.names = new LocalizedNameStore();
		for (int i = 0; i < (int)recordCount; i++)
		{
			int platformId = this.reader.ReadUInt16();
			int encodingId = (int)this.reader.ReadUInt16();
			int languageId = (int)this.reader.ReadUInt16();
			int nameId = (int)this.reader.ReadUInt16();
			int length = (int)this.reader.ReadUInt16();
			int offset = this.reader.ReadUInt16();
			Encoding encoding = null;
			switch (platformId)
			{
			case 0:
				encoding = Encoding.BigEndianUnicode;
				break;
			case 1:
				if (encodingId == 0 || encodingId == 1 || encodingId == 2 || encodingId == 3 || encodingId == 25)
				{
					encoding = Encoding.GetEncoding(1252);
				}
				break;
			case 3:
				if (encodingId == 0 || encodingId == 1 || encodingId == 10)
				{
					encoding = Encoding.BigEndianUnicode;
				}
				break;
			}
			if (encoding != null)
			{
				int position = (int)this.reader.GetStream().Position;
				this.reader.GetStream().Position = (long)(tableOffset + (int)stringOffset + offset);
				byte[] bytes = this.reader.ReadBytes(length);
				string value = encoding.GetString(bytes);
				this.names.SetName((NameId)nameId, languageId, value);
				// Returns to the record list, so the next record is read from where the previous
				// one ended.
				this.reader.GetStream().Position = (long)position;
			}
		}
	}

	/// <summary>
	/// Loads the directory at offset into `tables`, where a repeated tag overwrites the earlier
	/// record. The face is accepted when its compact table passes validation or, if there is no
	/// compact table, when both glyph-outline tables are present.
	/// </summary>
	private bool ReadTableDirectory(int offset)
	{
		this.reader.GetStream().Position = (long)offset;
		int tableCount = this.ReadOffsetTable();
		if (tableCount <= 0)
		{
			return false;
		}
		this.tables = new TableDirectory();
		for (int i = 0; i < tableCount; i++)
		{
			TableRecord record = new TableRecord(this.reader);
			this.tables[record.Tag] = record;
		}
		TableRecord compactRecord = this.FindTableRecord(StringPool.Lookup(-187839734));
		if (compactRecord != null)
		{
			ChecksumValidator validator = new ChecksumValidator(this.reader, compactRecord.GetOffset(), compactRecord.GetLength());
			if (!validator.Validate())
			{
				return false;
			}
		}
		else if (this.FindTableRecord(StringPool.Lookup(-187839684)) == null || this.FindTableRecord(StringPool.Lookup(-187839743)) == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the table count, or -1 if the version is neither of the two accepted values. The
	/// three 16-bit search fields that follow are read and discarded.
	/// </summary>
	private int ReadOffsetTable()
	{
		int version = this.reader.ReadInt32();
		if (version != 65536 && version != 1330926671)
		{
			return -1;
		}
		ushort result = this.reader.ReadUInt16();
		this.reader.ReadUInt16();
		this.reader.ReadUInt16();
		this.reader.ReadUInt16();
		return (int)result;
	}

	internal Hashtable GetFaceNameSets()
	{
		return this.familyNames;
	}

	/// <summary>
	/// The returned font keeps the source, not the stream, so later writes reopen the file through
	/// ActiveFile.
	/// </summary>
	internal TextMeasurer4 LoadFontFromSource(FileSourceBase source, string faceName)
	{
		TextMeasurer4 result;
		using (Stream stream = source.OpenStream())
		{
			TextMeasurer4 font = this.LoadFontFromStream(stream, faceName);
			font.ActiveFile(source);
			result = font;
		}
		return result;
	}

	internal TextMeasurer4 LoadFontFromFile(string path, string faceName)
	{
		return this.LoadFontFromSource(new FileSource(path), faceName);
	}

	internal TextMeasurer4 LoadFontFromBytes(byte[] data, string faceName)
	{
		return this.LoadFontFromSource(new ByteSource2(data), faceName);
	}

	/// <summary>
	/// Runs the loads in the order BuildFontInfo needs; LoadLocaTable must follow
	/// LoadHorizontalHeader and LoadCharacterMap.
	/// </summary>
	internal TextMeasurer4 LoadFontFromStream(Stream stream, string faceName)
	{
		this.reader = new BigEndianReader(stream);
		this.SelectFace(faceName);
		this.LoadHeadTable();
		this.LoadNameTable();
		this.LoadStyleTable();
		this.LoadHorizontalHeader();
		this.LoadCharacterMap();
		this.LoadLocaTable();
		this.LoadGsubTable();
		return this.BuildFontInfo();
	}

	/// <summary>
	/// For a collection, faceName must be one of the full names that LoadCollectionFaces maps,
	/// otherwise unboxing the lookup result fails. The chosen face's directory is then reloaded,
	/// because that scan left `tables` on the last face.
	/// </summary>
	private void SelectFace(string faceName)
	{
		this.faceIndex = 0;
		if (this.ReadCollectionHeader())
		{
			this.LoadCollectionFaces();
			uint offset = (uint)this.offsetsByName[faceName];
			this.SetFaceIndex(offset);
			if (!this.ReadTableDirectory((int)offset))
			{
				throw new InvalidOperationException(StringPool.Lookup(-187839828));
			}
		}
		else if (!this.ReadTableDirectory(0))
		{
			throw new InvalidOperationException(StringPool.Lookup(-187839859));
		}
	}

	private static void AddRange(ArrayList list, FontFaceEntry[] entries)
	{
		for (int i = 0; i < entries.Length; i++)
		{
			list.Add(entries[i]);
		}
	}

	private static FontFaceEntry[] ToArray(ArrayList list)
	{
		FontFaceEntry[] array = new FontFaceEntry[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			array[i] = (FontFaceEntry)list[i];
		}
		return array;
	}
}
