/*
 * Reads fonts stored in a tagged-table layout, either a single font or a collection of fonts, and
 * turns their tables into FontInfo values or configuration entries. It can also write a reduced
 * copy of a font that holds only the requested glyphs, and it adds image-side helpers: a bilateral
 * smoothing filter, a channel-accumulating pixel reader, small integer helpers and a dictionary
 * serializer contract. Every TrueTypeFontProcessor entry point first builds a FontReader over the
 * source stream and calls LocateFont, which fills the tables map. The Load methods then seek
 * through that map into the stream. State lives in instance fields, so one processor should handle
 * one call at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// Each public call rebuilds reader and tables and overwrites the loaded-table fields, so values
/// from an earlier call stay only until a later call replaces them.
/// </summary>
internal sealed class TrueTypeFontProcessor
{
	private FontReader reader;

	/// <summary>
	/// Table directory entries keyed by their Signature() tag, rebuilt by ReadTableDirectory.
	/// FindTable, SeekToTable and the writers all depend on it.
	/// </summary>
	private ComparerSortedList tables;

	private cxo headTable;

	private FontHeaderTable horizontalHeader;

	private arv maxProfile;

	private StringCatalog nameTable;

	private FontHeaderRecord os2Table;

	private LinearLookupTable horizontalMetrics;

	private EntryTable characterMap;

	private LzwDictionary postTable;

	private BigEndianWriter2 writer;

	private MemoryStream glyphStream;

	private MemoryStream locationStream;

	private MemoryStream metricsStream;

	/// <summary>
	/// Number of fonts in a collection header, set by ReadCollectionHeader; ReadCollectionFonts
	/// refuses to run while it is zero or negative.
	/// </summary>
	private int fontCount;

	/// <summary>
	/// Maps each full-name string of a collection member to that member's start offset, filled by
	/// ReadCollectionFonts and read by LocateFont; the table is built case-insensitive, so names
	/// differing only in case share an entry.
	/// </summary>
	private readonly IDictionary fontOffsetsByName;

	private uint[] fontOffsets;

	/// <summary>
	/// Order here sets the order of the first nine directory entries when a font is written; tags
	/// that the source font lacks are skipped by CollectTables.
	/// </summary>
	private static readonly string[] RequiredTableTags = new string[9] { StringTable.DecodeString(2109475204), StringTable.DecodeString(2109475251), StringTable.DecodeString(2109475237), StringTable.DecodeString(2109475262), StringTable.DecodeString(2109475324), StringTable.DecodeString(2109475101), StringTable.DecodeString(2109475313), StringTable.DecodeString(2109475094), StringTable.DecodeString(2109475307) };

	private static readonly string[] ExtendedTableTags = new string[4]
	{
		StringTable.DecodeString(2109475295),
		StringTable.DecodeString(2109475280),
		StringTable.DecodeString(2109475225),
		StringTable.DecodeString(2109475274)
	};

	/// <summary>
	/// entrySelector per table count, indexed by count; with nine required and four extended tags
	/// the count never exceeds 13, well inside the 21 slots.
	/// </summary>
	private static readonly int[] EntrySelectors = new int[21]
	{
		0, 0, 1, 1, 2, 2, 2, 2, 3, 3,
		3, 3, 3, 3, 3, 3, 4, 4, 4, 4,
		4
	};

	public TrueTypeFontProcessor()
	{
		fontOffsetsByName = CaseInsensitiveTableFactory.CreateCaseInsensitiveTable();
	}

	/// <summary>
	/// The stream from ixl is disposed on return, and the source is then attached to the result so
	/// later calls such as RebuildFont and WriteFont can reopen it.
	/// </summary>
	public FontInfo ReadFontFromSource(ChangeHandler source, string fontName)
	{
		using Stream stream = source.ixl();
		FontInfo font = ReadFontFromStream(stream, fontName);
		font.SetSource(source);
		return font;
	}

	internal FontInfo ReadFontFromPath(string path, string fontName)
	{
		return ReadFontFromSource(new FileSource(path), fontName);
	}

	public FontInfo ReadFontFromBytes(byte[] data, string fontName)
	{
		return ReadFontFromSource(new StreamBackedSource(data), fontName);
	}

	/// <summary>
	/// Order matters: LoadHorizontalMetrics throws unless LoadHorizontalHeader and LoadMaxProfile
	/// ran first, and CreateFontInfo reads every loaded table.
	/// </summary>
	internal FontInfo ReadFontFromStream(Stream stream, string fontName)
	{
		reader = new FontReader(stream);
		LocateFont(fontName);
		LoadHeadTable();
		LoadNameTable();
		LoadOs2Table();
		LoadHorizontalHeader();
		LoadMaxProfile();
		LoadHorizontalMetrics();
		LoadCharacterMap();
		return CreateFontInfo();
	}

	/// <summary>
	/// Reopens the font's source, finds it by its label, and copies two short values from the table
	/// parsed by LzwDictionary into the font's index and level; nothing changes when postTable is
	/// null.
	/// </summary>
	public void RebuildFont(FontInfo font)
	{
		using Stream fontStream = font.GetSource().ixl();
		reader = new FontReader(fontStream);
		LocateFont(font.GetLabel());
		LoadPostTable();
		if (postTable != null)
		{
			font.SetIndex(postTable.leadingShort);
			font.SetLevel(postTable.trailingShort);
		}
	}

	internal ConfigurationEntry[] ReadFontCollectionFromPath(string path)
	{
		return ReadFontCollectionFromSource(new FileSource(path));
	}

	internal ConfigurationEntry[] ReadFontCollectionFromSource(ChangeHandler source)
	{
		// Returns an empty array when this check fails, but null further down when the stream
		// holds neither a collection header nor a readable single-font directory.
		if (!source.ixl())
		{
			return new ConfigurationEntry[0];
		}
		using Stream stream = source.ixl();
		reader = new FontReader(stream);
		if (ReadCollectionHeader())
		{
			// Collection members are returned enabled; a single font's records below are returned
			// disabled.
			ConfigurationEntry[] entries = ReadCollectionFonts();
			foreach (ConfigurationEntry entry in entries)
			{
				entry.SetHandler(source);
				entry.SetEnabled(true);
			}
			return entries;
		}
		if (ReadTableDirectory(0))
		{
			LoadNameTable();
			ConfigurationEntry[] entries = nameTable.BuildNameRecords();
			foreach (ConfigurationEntry entry in entries)
			{
				entry.SetHandler(source);
				entry.SetEnabled(false);
			}
			return entries;
		}
		return null;
	}

	[AutoporterFlag(true)]
	internal void WriteFont(FontInfo font, SortedIntObjectList characterCodes, SortedIntObjectList glyphIndices, Stream output, bool includeExtendedTables, bool copyOriginal)
	{
		if (font == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109715948));
		}
		if (glyphIndices == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109715739));
		}
		if (output == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109715718));
		}
		using Stream fontStream = font.GetSource().ixl();
		reader = new FontReader(fontStream);
		LocateFont(font.GetLabel());
		// A copy is made when it is requested or when the font uses the alternate format; no
		// tables are parsed and the output receives the whole source stream.
		if (copyOriginal || font.UsesAltFormat())
		{
			using (Stream sourceStream = font.GetSource().ixl())
			{
				StringUtil.aiae(sourceStream, output);
				return;
			}
		}
		LoadHeadTable();
		LoadHorizontalHeader();
		LoadMaxProfile();
		LoadHorizontalMetrics();
		if (includeExtendedTables)
		{
			LoadCharacterMap();
			LoadPostTable();
		}
		// xia equal to zero selects the short offset form for StreamSession; ComputeSubsetMap
		// applies the same test.
		bool shortOffsets = headTable.xia == 0;
		StreamSession session = new StreamSession(reader, shortOffsets);
		ushort glyphCount = (ushort)session.grk(GetRequiredTable(StringTable.DecodeString(2109475094)), GetRequiredTable(StringTable.DecodeString(2109475307)), horizontalMetrics, glyphIndices);
		// The session must yield exactly one glyph per requested index, otherwise writing stops
		// before anything reaches output.
		if (glyphCount != glyphIndices.GetCount())
		{
			throw new InvalidOperationException(StringTable.DecodeString(2109715725));
		}
		glyphStream = session.grk();
		locationStream = session.grl();
		metricsStream = session.grm();
		// The new glyph count is stored both in the profile and in the header field that
		// LoadHorizontalMetrics passes as the metric count, so the rewritten tables describe the
		// reduced glyph set.
		maxProfile.nzy = glyphCount;
		horizontalHeader.lowestRecPpem = glyphCount;
		if (includeExtendedTables)
		{
			characterMap.AddDefaultEntry(characterCodes);
			postTable.RemapStrings(glyphIndices);
		}
		WriteFontFile(includeExtendedTables, output);
	}

	[AutoporterFlag(true)]
	internal Hashtable ComputeSubsetMap(FontInfo font, SortedIntObjectList glyphIndices, int limit)
	{
		if (font == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109715793));
		}
		if (glyphIndices == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109715804));
		}
		using Stream fontStream = font.GetSource().ixl();
		reader = new FontReader(fontStream);
		LocateFont(font.GetLabel());
		LoadHeadTable();
		bool shortOffsets = headTable.xia == 0;
		StreamSession session = new StreamSession(reader, shortOffsets);
		return session.grk(GetRequiredTable(StringTable.DecodeString(2109475094)), GetRequiredTable(StringTable.DecodeString(2109475307)), glyphIndices, limit);
	}

	private void LoadPostTable()
	{
		SeekToTable(StringTable.DecodeString(2109475274));
		postTable = new LzwDictionary(reader);
	}

	[AutoporterFlag(true)]
	private int ReadOffsetTableHeader()
	{
		switch (reader.apew())
		{
		case 65536:
		case 1330926671:
		{
			int tableCount = reader.apez();
			reader.apez();
			reader.apez();
			reader.apez();
			return tableCount;
		}
		default:
			return -1;
		}
	}

	[AutoporterFlag(true)]
	private void LocateFont(string fontName)
	{
		// A collection is resolved by name through fontOffsetsByName, which ReadCollectionFonts
		// fills just before; a plain font is read from offset zero. Both paths throw when no
		// directory with a positive table count is found.
		if (ReadCollectionHeader())
		{
			ReadCollectionFonts();
			uint offset = (uint)fontOffsetsByName[fontName];
			if (!ReadTableDirectory((int)offset))
			{
				throw new InvalidOperationException(StringTable.DecodeString(2109715787));
			}
		}
		else if (!ReadTableDirectory(0))
		{
			throw new InvalidOperationException(StringTable.DecodeString(2109715818));
		}
	}

	private bool ReadTableDirectory(int offset)
	{
		// Position must be set before ReadOffsetTableHeader because each directory entry is read
		// in sequence from here; a fresh map replaces any tables from an earlier font.
		reader.hth().Position = offset;
		int tableCount = ReadOffsetTableHeader();
		if (tableCount <= 0)
		{
			return false;
		}
		tables = new ComparerSortedList();
		for (int i = 0; i < tableCount; i++)
		{
			ChunkHeader2 table = new ChunkHeader2(reader);
			tables.Add(table.Signature(), table);
		}
		return true;
	}

	private void LoadHeadTable()
	{
		SeekToTable(StringTable.DecodeString(2109475204));
		headTable = new cxo(reader);
	}

	private void LoadHorizontalHeader()
	{
		SeekToTable(StringTable.DecodeString(2109475251));
		horizontalHeader = new FontHeaderTable(reader);
	}

	private void LoadMaxProfile()
	{
		SeekToTable(StringTable.DecodeString(2109475237));
		maxProfile = new arv(reader);
	}

	[AutoporterFlag(true)]
	private void LoadNameTable()
	{
		SeekToTable(StringTable.DecodeString(2109475280));
		// Position is the start of the table after SeekToTable, and ParseNameTable needs it
		// because record string offsets are relative to that start.
		int tableOffset = (int)reader.hth().Position;
		ParseNameTable(tableOffset);
	}

	private void LoadOs2Table()
	{
		SeekToTable(StringTable.DecodeString(2109475295));
		os2Table = new FontHeaderRecord(reader);
	}

	[AutoporterFlag(true)]
	private void LoadHorizontalMetrics()
	{
		if (horizontalHeader == null)
		{
			throw new InvalidOperationException(StringTable.DecodeString(2109715645));
		}
		if (maxProfile == null)
		{
			throw new InvalidOperationException(StringTable.DecodeString(2109715657));
		}
		SeekToTable(StringTable.DecodeString(2109475262));
		// lowestRecPpem and nzy act here as the two counts LinearLookupTable needs, which is why
		// header and profile must be loaded first.
		horizontalMetrics = new LinearLookupTable(reader, horizontalHeader.lowestRecPpem, maxProfile.nzy);
	}

	private void LoadCharacterMap()
	{
		SeekToTable(StringTable.DecodeString(2109475225));
		characterMap = new EntryTable(reader);
	}

	private FontInfo CreateFontInfo()
	{
		FontInfo font = new FontInfo();
		// Checks whether the optional table is present; when it is, the font is marked as the
		// alternate format and ResourceReader decides the hidden flag.
		font.SetUnitsPerEm((int)headTable.xhs);
		font.SetTracking((int)headTable.xht);
		font.SetStretch((int)headTable.xhu);
		font.SetBias((int)headTable.xhv);
		font.SetSkew((int)headTable.xhw);
		ChunkHeader2 resourceTable = FindTable(StringTable.DecodeString(2109475080));
		if (resourceTable != null)
		{
			font.SetUsesAltFormat(true);
			reader.hth().Position = resourceTable.Checksum();
			ResourceReader resourceReader = new ResourceReader(reader);
			font.SetHidden(resourceReader.HasLayerData());
		}
		// Plausible range for a vertical span: for 2048 units per em it runs from about 1137.8 to
		// 3686.4, and alignSpan must fall strictly inside it.
		float minimumHeight = font.GetUnitsPerEm() / 1.8f;
		float maximumHeight = font.GetUnitsPerEm() * 1.8f;
		int slantSpan = os2Table.Slant - os2Table.Spacing;
		int alignSpan = os2Table.Align + os2Table.Justify;
		bool alignSpanInRange = alignSpan < maximumHeight && alignSpan > minimumHeight;
		font.Load(nameTable);
		// The header values are used when Slant and Spacing are both zero or the OS/2-style span
		// lies outside the range; descent then takes the negated fontRevisionLow.
		bool useHorizontalHeader = (os2Table.Slant == 0 && os2Table.Spacing == 0) || !alignSpanInRange;
		font.SetAscent(useHorizontalHeader ? horizontalHeader.fontRevisionHigh : os2Table.Align);
		font.SetDescent(useHorizontalHeader ? (0 - horizontalHeader.fontRevisionLow) : os2Table.Justify);
		font.SetLeading((!useHorizontalHeader && font.UsesAltFormat()) ? (os2Table.Align + os2Table.Justify) : (horizontalHeader.fontRevisionHigh - horizontalHeader.fontRevisionLow + horizontalHeader.checksumAdjustment));
		// When every span is implausible, ascent and descent come from headTable and their sum
		// becomes both leading and units per em; otherwise a positive fontRevisionLow still
		// switches ascent and descent to headTable, but leaves units per em unchanged.
		if (os2Table.Spacing > 0 && (slantSpan > maximumHeight || slantSpan < minimumHeight) && !alignSpanInRange && (font.GetLeading() == 0 || font.GetLeading() > maximumHeight || font.GetLeading() < minimumHeight))
		{
			font.SetAscent((int)headTable.xhw);
			font.SetDescent(-headTable.xhu);
			font.SetLeading(font.GetAscent() + font.GetDescent());
			font.SetUnitsPerEm(font.GetLeading());
		}
		else if (horizontalHeader.fontRevisionLow > 0)
		{
			font.SetAscent((int)headTable.xhw);
			font.SetDescent(-headTable.xhu);
			font.SetLeading(font.GetAscent() + font.GetDescent());
		}
		// Angle in degrees from the two header fields, negated: modifiedHigh 1 and createdLow 1
		// give atan2 of 45 degrees, stored as -45.
		font.SetScale((float)(0.0 - Math.Atan2(horizontalHeader.modifiedHigh, horizontalHeader.createdLow) * 180.0 / Math.PI));
		font.SetSpacing((int)os2Table.Offset9);
		font.SetKerning((int)os2Table.Offset10);
		font.SetYOffset((int)os2Table.Offset2);
		font.SetAdvance((int)os2Table.Offset4);
		font.SetWidth((int)os2Table.Offset6);
		font.SetXOffset((int)os2Table.Offset8);
		// StyleFlags of zero means the style comes from headTable instead of the OS/2-style
		// record; the subtitle checks below can only add Bold or Italic.
		font.SetStyle((os2Table.StyleFlags == 0) ? headTable.xic() : os2Table.GetFontStyle());
		font.SetPayload(os2Table.Signature);
		font.SetStatus(os2Table.Offset11);
		if (StringUtil.aiae(font.GetSubtitle(), StringTable.DecodeString(2109482988), true))
		{
			font.SetStyle(font.GetStyle() | FontStyle.Bold);
		}
		if (StringUtil.aiae(font.GetSubtitle(), StringTable.DecodeString(2109593906), true))
		{
			font.SetStyle(font.GetStyle() | FontStyle.Italic);
		}
		font.SetThreshold((int)os2Table.Top);
		font.SetMargin((int)os2Table.Left);
		font.SetTypeface(characterMap.Resolve(horizontalMetrics));
		font.SetParent(characterMap);
		// Locked only when bit value 4 is set and 8 is clear: Units 4 gives true, Units 12 gives
		// false.
		font.SetLocked((os2Table.Units & 4) != 0 && (os2Table.Units & 8) == 0);
		return font;
	}

	private void SeekToTable(string tag)
	{
		ChunkHeader2 table = GetRequiredTable(tag);
		// Checksum() supplies the table's offset in the stream, and ReadTableBytes, CopyTable and
		// ExportRawTable read it the same way.
		reader.hth().Position = table.Checksum();
	}

	[AutoporterFlag(true)]
	internal ChunkHeader2 GetRequiredTable(string tag)
	{
		ChunkHeader2 table = FindTable(tag);
		if (table == null)
		{
			throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109715479), tag));
		}
		return table;
	}

	internal ChunkHeader2 FindTable(string tag)
	{
		return (ChunkHeader2)tables[tag];
	}

	internal byte[] ReadTableBytes(string tag)
	{
		ChunkHeader2 table = GetRequiredTable(tag);
		reader.hth().Position = table.Checksum();
		return reader.apff(table.agyp);
	}

	private int WriteTableDirectory(bool includeExtendedTables)
	{
		// Writes the same leading value that ReadOffsetTableHeader accepts first.
		writer.Write(65536);
		List<ChunkHeader2> entries = new List<ChunkHeader2>();
		CollectTables(RequiredTableTags, entries);
		if (includeExtendedTables)
		{
			CollectTables(ExtendedTableTags, entries);
		}
		writer.WriteInt16(entries.Count);
		// Derived binary-search fields: for 9 entries the selector is 3, searchRange is 8 × 16 =
		// 128 and rangeShift is 9 × 16 − 128 = 16.
		int entrySelector = EntrySelectors[entries.Count];
		int searchRange = (1 << entrySelector) * 16;
		writer.WriteInt16(searchRange);
		writer.WriteInt16(entrySelector);
		int rangeShift = entries.Count * 16 - searchRange;
		writer.WriteInt16(rangeShift);
		// Table data starts directly after the 16-byte entries; the return value tells
		// WriteFontFile where to begin writing table bodies.
		int dataOffset = (int)writer.GetStream().Position + entries.Count * 16;
		foreach (ChunkHeader2 entry in entries)
		{
			entry.WriteTo(writer);
		}
		return dataOffset;
	}

	private void CollectTables(string[] tags, List<ChunkHeader2> entries)
	{
		foreach (string tag in tags)
		{
			ChunkHeader2 table = FindTable(tag);
			if (table != null)
			{
				entries.Add(table);
			}
		}
	}

	private void WriteTables(bool includeExtendedTables)
	{
		CopyTable(StringTable.DecodeString(2109475204));
		WriteTable(StringTable.DecodeString(2109475251), horizontalHeader.ToStream());
		WriteTable(StringTable.DecodeString(2109475237), maxProfile.ToStream());
		WriteTable(StringTable.DecodeString(2109475262), metricsStream);
		CopyTable(StringTable.DecodeString(2109475324));
		CopyTable(StringTable.DecodeString(2109475101));
		CopyTable(StringTable.DecodeString(2109475313));
		WriteTable(StringTable.DecodeString(2109475094), glyphStream);
		WriteTable(StringTable.DecodeString(2109475307), locationStream);
		if (includeExtendedTables)
		{
			CopyTable(StringTable.DecodeString(2109475295));
			CopyTable(StringTable.DecodeString(2109475280));
			WriteTable(StringTable.DecodeString(2109475225), characterMap.ToStream());
			WriteTable(StringTable.DecodeString(2109475274), postTable.ToStream());
		}
	}

	private void WriteTable(string tag, MemoryStream data)
	{
		// Updates the directory entry in place with the new offset, checksum and length, so the
		// second WriteTableDirectory pass records where the body landed.
		ChunkHeader2 table = GetRequiredTable(tag);
		table.Checksum((int)writer.GetStream().Position);
		// GetBuffer may be longer than the data, so only Length bytes are written and checksummed.
		writer.Write(data.GetBuffer(), 0, (int)data.Length);
		table.agyn = ChunkHeader2.ComputeChecksum(data.GetBuffer(), 0, (int)data.Length);
		table.agyp = (int)data.Length;
		AlignToFourBytes();
	}

	private void CopyTable(string tag)
	{
		// Missing tables are skipped silently; for present ones only the offset is updated, so
		// length and checksum keep their source values.
		ChunkHeader2 table = FindTable(tag);
		if (table != null)
		{
			reader.hth().Position = table.Checksum();
			byte[] data = reader.apff(table.agyp);
			table.Checksum((int)writer.GetStream().Position);
			writer.Write(data, 0, data.Length);
			AlignToFourBytes();
		}
	}

	private void AlignToFourBytes()
	{
		StringUtil.aiae(writer.GetStream(), 4);
	}

	private bool ReadCollectionHeader()
	{
		// Always reads from the stream start, since a collection header can only be there. Returns
		// false, with nothing consumed beyond the header, for a plain font or an unknown version.
		reader.hth().Position = 0L;
		if (new string(reader.hti(4)) != StringTable.DecodeString(2109475218))
		{
			return false;
		}
		int version = reader.apew();
		switch (version)
		{
		case 65536:
		case 131072:
			fontCount = reader.apew();
			// Each offset takes four bytes, so the count cannot exceed the remaining bytes divided
			// by 4: a stream of 100 bytes read to position 12 allows at most 22 fonts.
			if (fontCount < 0 || fontCount > (reader.hth().Length - reader.hth().Position) / 4)
			{
				throw new InvalidOperationException(StringTable.DecodeString(2109715495));
			}
			fontOffsets = new uint[fontCount];
			for (int i = 0; i < fontCount; i++)
			{
				fontOffsets[i] = reader.apex();
			}
			// The second accepted version carries three extra 32-bit values after the offsets;
			// they are read only to move past them.
			if (131072 == version)
			{
				reader.apex();
				reader.apex();
				reader.apex();
			}
			return true;
		default:
			return false;
		}
	}

	[AutoporterFlag(true)]
	private ConfigurationEntry[] ReadCollectionFonts()
	{
		if (fontCount <= 0)
		{
			throw new InvalidOperationException(StringTable.DecodeString(2109715495));
		}
		List<ConfigurationEntry> entries = new List<ConfigurationEntry>();
		for (int i = 0; i < fontCount; i++)
		{
			// Each member's directory is scanned for entries matching one tag; a matching entry's
			// table is parsed, its full names are registered, and the position is restored so the
			// next directory entry is read from the right place.
			reader.hth().Position = fontOffsets[i];
			int tableCount = ReadOffsetTableHeader();
			if (tableCount <= 0)
			{
				throw new InvalidOperationException(StringTable.DecodeString(2109715495));
			}
			for (int j = 0; j < tableCount; j++)
			{
				ChunkHeader2 table = new ChunkHeader2(reader);
				if (table.Signature() != StringTable.DecodeString(2109475280))
				{
					continue;
				}
				int tableOffset = table.Checksum();
				long position = reader.hth().Position;
				reader.hth().Position = tableOffset;
				ParseNameTable(tableOffset);
				string[] names = nameTable.GetAllValues(NameKind.FullName);
				foreach (string key in names)
				{
					fontOffsetsByName[key] = fontOffsets[i];
				}
				ConfigurationEntry[] records = nameTable.BuildNameRecords();
				if (records != null)
				{
					entries.AddRange(records);
				}
				reader.hth().Position = position;
			}
		}
		return entries.ToArray();
	}

	[AutoporterFlag(true)]
	private void ParseNameTable(int tableOffset)
	{
		// A leading value other than zero throws. Each record is six 16-bit fields, and records
		// whose platform and encoding pair has no encoding here are skipped.
		if (reader.apez() != 0)
		{
			throw new InvalidOperationException(StringTable.DecodeString(2109715523));
		}
		ushort recordCount = reader.apez();
		ushort stringOffset = reader.apez();
		nameTable = new StringCatalog();
		for (int i = 0; i < recordCount; i++)
		{
			int platformId = reader.apez();
			int encodingId = reader.apez();
			int languageId = reader.apez();
			int nameId = reader.apez();
			int length = reader.apez();
			int offset = reader.apez();
			Encoding encoding = null;
			switch (platformId)
			{
			case 0:
				encoding = Encoding.BigEndianUnicode;
				break;
			case 1:
				if (encodingId == 2)
				{
					encoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587597));
				}
				else if (encodingId == 0 || encodingId == 1 || encodingId == 3 || encodingId == 25)
				{
					// Some encoding IDs on platform 1 map to code page 1252; any other ID leaves
					// encoding null and the record is dropped.
					encoding = EncodingProvider.GetEncodingByCodePage(1252);
				}
				break;
			case 3:
				switch (encodingId)
				{
				case 4:
					encoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587597));
					break;
				case 0:
				case 1:
				case 10:
					encoding = Encoding.BigEndianUnicode;
					break;
				default:
					encoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587482));
					break;
				}
				break;
			}
			if (encoding == null)
			{
				continue;
			}
			int position = (int)reader.hth().Position;
			// String bytes lie at table start plus the storage offset plus the record offset; the
			// saved position is restored afterwards so the next record header follows on.
			reader.hth().Position = tableOffset + stringOffset + offset;
			byte[] data = reader.apff(length);
			string text;
			if (encoding.BodyName == StringTable.DecodeString(2109587597))
			{
				// For this encoding all zero bytes are removed before decoding, and only the count
				// of kept bytes is passed to GetString.
				byte[] filtered = new byte[data.Length];
				int count = 0;
				foreach (byte value in data)
				{
					if (value != 0)
					{
						filtered[count++] = value;
					}
				}
				text = encoding.GetString(filtered, 0, count);
			}
			else
			{
				text = encoding.GetString(data);
			}
			// The first string found for a name ID and language wins; later duplicates are
			// ignored.
			if (nameTable.GetValue((NameKind)nameId, languageId) == null)
			{
				nameTable.SetValue((NameKind)nameId, languageId, text);
			}
			reader.hth().Position = position;
		}
	}

	private void WriteFontFile(bool includeExtendedTables, Stream output)
	{
		writer = new BigEndianWriter2(output);
		int dataOffset = WriteTableDirectory(includeExtendedTables);
		writer.GetStream().Position = dataOffset;
		WriteTables(includeExtendedTables);
		writer.GetStream().Position = 0L;
		WriteTableDirectory(includeExtendedTables);
	}

	internal void ExportRawTable(FontInfo font, Stream output)
	{
		if (font == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109715556));
		}
		if (output == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109705107));
		}
		// Only fonts marked as the alternate format by CreateFontInfo carry the table copied out
		// here.
		if (!font.UsesAltFormat())
		{
			throw new InvalidOperationException(StringTable.DecodeString(2109705118));
		}
		using (Stream fontStream = font.GetSource().ixl())
		{
			reader = new FontReader(fontStream);
			LocateFont(font.GetLabel());
			ChunkHeader2 table = FindTable(StringTable.DecodeString(2109475080));
			if (table == null)
			{
				throw new InvalidOperationException(StringTable.DecodeString(2109705134));
			}
			reader.hth().Position = table.Checksum();
			byte[] data = new byte[table.agyp];
			reader.hth().Read(data, 0, data.Length);
			output.Write(data, 0, data.Length);
		}
	}
}
/// <summary>
/// Holds one table's raw bytes, read on load, and caches a value derived from them by
/// TrueTypeProgram after the first request.
/// </summary>
internal sealed class CompressedTable : LazyBlock
{
	internal byte[] tableData;

	/// <summary>
	/// volatile so the first unlocked check in EnsureParsed sees a completed parse from another
	/// thread.
	/// </summary>
	private volatile bool isParsed;

	private object syncRoot = new object();

	private ChannelMap2 cachedValue = new ChannelMap2();

	internal CompressedTable(ProcessingContext context, FontFile file)
		: base(context, file)
	{
	}

	internal CompressedTable(CodestreamSource source, uint offset, uint length, uint checksum)
		: base(source, offset, length, checksum)
	{
	}

	public static string TableTag()
	{
		return StringTable.DecodeString(2109475324);
	}

	internal byte[] GetTableData()
	{
		EnsureLoaded();
		return tableData;
	}

	public byte[] GetTableBytes()
	{
		EnsureLoaded();
		return tableData;
	}

	internal ChannelMap2 GetCachedValue()
	{
		EnsureParsed();
		return cachedValue;
	}

	internal override void OnSave(BigEndianReader2 reader)
	{
		base.OnSave(reader);
	}

	internal override void OnLoad(BigEndianReader2 reader)
	{
		base.OnLoad(reader);
		reader.SetPosition(GetOffset());
		// Reads exactly GetLength() bytes from the table's offset into tableData.
		tableData = reader.ReadBytes((int)GetLength());
	}

	internal override void ReadData(out byte[] data, out uint checksum, out uint length)
	{
		// The direct path serializes the in-memory bytes, which may be none, and lets PadAndFinish
		// produce the data, checksum and length; other cases defer to the base.
		if (IsDirect())
		{
			using MemoryStream memoryStream = new MemoryStream();
			using BigEndianWriter tableWriter = new BigEndianWriter(memoryStream, true);
			if (tableData != null)
			{
				tableWriter.yhe(tableData);
			}
			PadAndFinish(tableWriter, memoryStream, out data, out checksum, out length);
		}
		else
		{
			base.ReadData(out data, out checksum, out length);
		}
	}

	private void EnsureParsed()
	{
		// Double-checked locking: the flag is tested without the lock, then again inside it, so
		// the program runs once even under concurrent calls.
		if (isParsed)
		{
			return;
		}
		object lockObject = syncRoot;
		lock (lockObject)
		{
			if (!isParsed)
			{
				TrueTypeProgram program = new TrueTypeProgram(GetTableBytes(), GetSource());
				program.apuz();
				cachedValue = program.lku();
				isParsed = true;
			}
		}
	}
}
/// <summary>
/// Edge-preserving blur: each output channel is a weighted mean of its neighbors, where the weight
/// is the product of a distance weight and a channel-difference weight taken from precomputed
/// tables.
/// </summary>
internal sealed class BilateralSmoothingFilter : PixelFilterBase
{
	private readonly double[,] spatialWeights;

	private readonly double[,] colorWeights;

	private readonly int size;

	public BilateralSmoothingFilter(Aspose.PSD.ImageFilters.FilterOptions.FilterOptionsBase filterOptions)
		: base(filterOptions)
	{
		Aspose.PSD.ImageFilters.FilterOptions.BilateralSmoothingFilterOptions bilateralSmoothingFilterOptions = options as Aspose.PSD.ImageFilters.FilterOptions.BilateralSmoothingFilterOptions;
		if (bilateralSmoothingFilterOptions == null)
		{
			throw new ArgumentException(StringTable.DecodeString(2109691839));
		}
		size = bilateralSmoothingFilterOptions.Size;
		spatialWeights = CreateSpatialWeights(size, bilateralSmoothingFilterOptions.SpatialFactor, bilateralSmoothingFilterOptions.SpatialPower);
		colorWeights = CreateColorWeights(bilateralSmoothingFilterOptions.ColorFactor, bilateralSmoothingFilterOptions.ColorPower);
	}

	protected override void ApplyPixels(IList<int> source, IList<int> target)
	{
		// rowCount comes from the buffer length, so a source shorter than the bounds clips the
		// kernel at its real last row.
		int radius = size / 2;
		int rowCount = source.Count / GetBounds().Width;
		int height = GetBounds().Height;
		int width = GetBounds().Width;
		double[,] colorTable = colorWeights;
		double[,] spatialTable = spatialWeights;
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				int index = y * width + x;
				double redWeight = 0.0;
				double greenWeight = 0.0;
				double blueWeight = 0.0;
				double redSum = 0.0;
				double greenSum = 0.0;
				double blueSum = 0.0;
				int pixel = source[index];
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				for (int dy = -radius; dy <= radius; dy++)
				{
					int rowOffset = dy * width;
					for (int dx = -radius; dx <= radius; dx++)
					{
						int neighborIndex = index + dx + rowOffset;
						// Negative indices cut off rows above the image, the x tests stop
						// wrap-around between rows, and rowCount cuts off rows below.
						if (neighborIndex < 0 || x + dx < 0 || x + dx >= width || y + dy >= rowCount)
						{
							continue;
						}
						int neighbor = source[neighborIndex];
						byte neighborRed = (byte)(neighbor >> 16);
						byte neighborGreen = (byte)(neighbor >> 8);
						byte neighborBlue = (byte)neighbor;
						// The center pixel always counts, and for positive powers its distance and
						// color weights are both exp(0) = 1, so the sums below are never divided
						// by zero in that case.
						double spatial = spatialTable[dx + radius, dy + radius];
						double redFactor = spatial * colorTable[neighborRed, red];
						double greenFactor = spatial * colorTable[neighborGreen, green];
						double blueFactor = spatial * colorTable[neighborBlue, blue];
						redWeight += redFactor;
						greenWeight += greenFactor;
						blueWeight += blueFactor;
						redSum += redFactor * neighborRed;
						greenSum += greenFactor * neighborGreen;
						blueSum += blueFactor * neighborBlue;
					}
				}
				// Alpha is kept from the source pixel; each color channel becomes its weighted
				// mean, cast to byte.
				target[index] = ((pixel >> 24 << 24) | ((byte)(redSum / redWeight) << 16) | ((byte)(greenSum / greenWeight) << 8) | (byte)(blueSum / blueWeight));
			}
		}
	}

	/// <summary>
	/// 256 × 256 lookup by neighbor and center value: with factor 10 and power 2, a difference of
	/// 10 gives exp(−0.5) ≈ 0.607.
	/// </summary>
	private double[,] CreateColorWeights(double factor, double power)
	{
		double[,] weights = new double[256, 256];
		for (int i = 0; i < 256; i++)
		{
			for (int j = 0; j < 256; j++)
			{
				weights[i, j] = Math.Exp(-0.5 * Math.Pow(Math.Abs(i - j) / factor, power));
			}
		}
		return weights;
	}

	private double[,] CreateSpatialWeights(int kernelSize, double factor, double power)
	{
		int center = kernelSize >> 1;
		// The table is kernelSize + 1 wide; an odd size such as 5 uses indices 0 to 4 around
		// center 2 and leaves the last row and column unread, while size 4 uses all of 0 to 4.
		double[,] weights = new double[kernelSize + 1, kernelSize + 1];
		for (int i = 0; i < kernelSize + 1; i++)
		{
			int rowDistance = i - center;
			int rowSquare = rowDistance * rowDistance;
			for (int j = 0; j < kernelSize + 1; j++)
			{
				int columnDistance = j - center;
				int columnSquare = columnDistance * columnDistance;
				// The distance term is the square root of the squared distance divided by factor,
				// raised to power.
				weights[i, j] = Math.Exp(-0.5 * Math.Pow(Math.Sqrt((double)(rowSquare + columnSquare) / factor), power));
			}
		}
		return weights;
	}
}
/// <summary>
/// Three short values with plain getters and setters.
/// </summary>
internal sealed class SignedTriple
{
	private short firstValue;

	private short secondValue;

	private short thirdValue;

	public short GetFirstValue()
	{
		return firstValue;
	}

	public void SetFirstValue(short value)
	{
		firstValue = value;
	}

	public short GetSecondValue()
	{
		return secondValue;
	}

	public void SetSecondValue(short value)
	{
		secondValue = value;
	}

	public short GetThirdValue()
	{
		return thirdValue;
	}

	public void SetThirdValue(short value)
	{
		thirdValue = value;
	}
}
/// <summary>
/// Reads a version value followed by a list of 16-bit entries, starting at the offset passed to the
/// base.
/// </summary>
internal sealed class IndexTable : cxs
{
	private List<ushort> entries;

	private ushort version;

	private uint checksum;

	internal IndexTable(long offset, string tag)
		: base(offset, tag)
	{
		entries = new List<ushort>();
	}

	public ushort GetCount()
	{
		// Truncated to ushort, so the count is correct only up to 65535 entries.
		return (ushort)entries.Count;
	}

	public ushort this[int index] => entries[index];

	public ushort[] ToArray()
	{
		return entries.ToArray();
	}

	internal uint GetChecksum()
	{
		return checksum;
	}

	internal void SetChecksum(uint value)
	{
		checksum = value;
	}

	internal override void ReadBody(BigEndianReader2 reader)
	{
		reader.SetPosition(acnf);
		version = reader.ReadUInt16Raw();
		entries = RecordBase.acng(reader);
	}
}
/// <summary>
/// Reconstructs pixels whose channel bytes are stored as differences from the previous pixel in the
/// row, then turns premultiplied color into straight color.
/// </summary>
internal sealed class ColorAccumulator : PremultipliedArgbReader
{
	private byte red;

	private byte green;

	private byte blue;

	private byte alpha;

	public ColorAccumulator(int format, int channels, int stride, Aspose.PSD.Rectangle bounds)
		: base(format, channels, stride, bounds)
	{
	}

	/// <summary>
	/// Running totals wrap modulo 256: 250 followed by a delta of 10 gives 4. Totals carry between
	/// calls until BeginRow clears them.
	/// </summary>
	protected override void EmitRun(object destination, ref int index, IList<byte> data, int offset, int line, int count)
	{
		int[] pixels = (int[])destination;
		int currentRed = red;
		int currentGreen = green;
		int currentBlue = blue;
		int currentAlpha = alpha;
		for (int i = 0; i < count; i++)
		{
			currentAlpha = (byte)(data[offset + 3] + currentAlpha);
			currentRed = (byte)(data[offset] + currentRed);
			currentGreen = (byte)(data[offset + 1] + currentGreen);
			currentBlue = (byte)(data[offset + 2] + currentBlue);
			double scale = 0.0;
			if (currentAlpha != 0)
			{
				// Un-premultiply: alpha 128 and red 64 give 64 × 255 / 128 + 0.5 = 128. Alpha zero
				// leaves the scale at zero, so the color becomes black.
				scale = (double)byte.MaxValue / (double)currentAlpha;
			}
			int outRed = (int)((double)currentRed * scale + 0.5);
			int outGreen = (int)((double)currentGreen * scale + 0.5);
			int outBlue = (int)((double)currentBlue * scale + 0.5);
			if (outRed > 255)
			{
				outRed = 255;
			}
			if (outGreen > 255)
			{
				outGreen = 255;
			}
			if (outBlue > 255)
			{
				outBlue = 255;
			}
			int alphaBits = currentAlpha << 24;
			outRed <<= 16;
			outGreen <<= 8;
			int color = alphaBits | outRed | outGreen | outBlue;
			pixels[index++] = color;
			// Pixels are rowStride bytes apart in data.
			offset += base.rowStride;
		}
		red = (byte)currentRed;
		green = (byte)currentGreen;
		blue = (byte)currentBlue;
		alpha = (byte)currentAlpha;
	}

	/// <summary>
	/// Advances the running totals over pixels without writing output, so later runs in the same
	/// row still decode from the right base.
	/// </summary>
	protected override void EmitRowBytes(IList<byte> data, int offset, int line, int count)
	{
		int currentRed = red;
		int currentGreen = green;
		int currentBlue = blue;
		int currentAlpha = alpha;
		for (int i = 0; i < count; i++)
		{
			currentAlpha = (byte)(data[offset + 3] + currentAlpha);
			currentRed = (byte)(data[offset] + currentRed);
			currentGreen = (byte)(data[offset + 1] + currentGreen);
			currentBlue = (byte)(data[offset + 2] + currentBlue);
			offset += base.rowStride;
		}
		red = (byte)currentRed;
		green = (byte)currentGreen;
		blue = (byte)currentBlue;
		alpha = (byte)currentAlpha;
	}

	protected override void BeginRow()
	{
		alpha = 0;
		red = 0;
		green = 0;
		blue = 0;
	}
}
internal static class BitMath2
{
	public static int RoundShift(int value, int shift)
	{
		// Shift with rounding to nearest: value 5 and shift 1 give (5 + 1) >> 1 = 3, value 4 gives
		// (4 + 1) >> 1 = 2.
		return value + (1 << shift - 1) >> shift;
	}

	public static int CeilDivide(int value, int divisor)
	{
		// Ceiling division for positive inputs: 7 and 2 give 4.
		return (value + divisor - 1) / divisor;
	}

	public static int ShiftRight(int value, int shift)
	{
		return value >> shift;
	}

	public static int RoundUpToMultiple(int value, int multiple)
	{
		// Rounds up to the next multiple: 10 with multiple 4 becomes 13, then 13 − 1 = 12.
		value += multiple - 1;
		return value - value % multiple;
	}
}
/// <summary>
/// Serialization contract for dictionary types: it works out the key and value types, the concrete
/// target type, whether a wrapper is needed and how instances are created.
/// </summary>
internal sealed class DictionarySerializer : ComponentSettings
{
	private KeySelector<string, string> mappings;

	private readonly Type keyType;

	private readonly Type valueType;

	private TypeMetadata converter;

	private readonly Type dictionaryInterface;

	private Type wrapperType;

	private VariadicCallback<object> wrapperFactory;

	private readonly bool usesWrapper;

	private readonly ConstructorInfo defaultConstructor;

	private VariadicCallback<object> itemSetter;

	private VariadicCallback<object> defaultCreator;

	private bool hasCustomAdd;

	public KeySelector<string, string> Mappings
	{
		get
		{
			return mappings;
		}
		set
		{
			mappings = value;
		}
	}

	public VariadicCallback<object> ItemSetterProperty
	{
		get
		{
			return itemSetter;
		}
		set
		{
			itemSetter = value;
		}
	}

	public DictionarySerializer(Type type)
		: base(type)
	{
		Provider = PixelKind.Dictionary;
		Type keyArgument;
		Type valueArgument;
		// The generic interface supplies the key and value types; the target becomes
		// Dictionary<K,V> when the second NullableHelper.mpk check succeeds, and the wrapper is
		// used for one generic definition named by a table string.
		if (NullableHelper.mpk(ActualType, typeof(IDictionary<, >), out dictionaryInterface))
		{
			keyArgument = dictionaryInterface.GetGenericArguments()[0];
			valueArgument = dictionaryInterface.GetGenericArguments()[1];
			if (NullableHelper.mpk(ActualType, typeof(IDictionary<, >)))
			{
				SetTargetType(typeof(Dictionary<, >).MakeGenericType(keyArgument, valueArgument));
			}
			else if (TypeReflectionExtensions.IsGenericType(ActualType) && ActualType.GetGenericTypeDefinition().FullName == StringTable.DecodeString(2109223527))
			{
				usesWrapper = true;
			}
		}
		else
		{
			// The non-generic path lets NullableHelper.mpk try to fill both type arguments; a bare
			// IDictionary targets Dictionary<object,object>.
			NullableHelper.mpk(ActualType, out keyArgument, out valueArgument);
			if (ActualType == typeof(IDictionary))
			{
				SetTargetType(typeof(Dictionary<object, object>));
			}
		}
		if (keyArgument != null && valueArgument != null)
		{
			defaultConstructor = CollectionHelper.oky(GetTargetType(), typeof(KeyValuePair<, >).MakeGenericType(keyArgument, valueArgument), typeof(IDictionary<, >).MakeGenericType(keyArgument, valueArgument));
		}
		// A target that does not implement non-generic IDictionary must be driven through the
		// wrapper built by CreateWrapper.
		if (!typeof(IDictionary).IsAssignableFrom(GetTargetType()))
		{
			usesWrapper = true;
		}
		keyType = keyArgument;
		valueType = valueArgument;
		if (GetValueType() != null && NullableHelper.mpl(GetValueType()) && NullableHelper.mpl(GetTargetType(), typeof(Dictionary<, >), out var genericDictionary))
		{
			usesWrapper = true;
		}
		// When NameMappingTables.ylx provides a type and creator, both replace the earlier choice
		// and the contract is marked ignored.
		if (GetKeyType() != null && GetValueType() != null && NameMappingTables.ylx(ActualType, GetKeyType(), GetValueType(), out var createdType, out var creator))
		{
			SetTargetType(createdType);
			defaultCreator = creator;
			IsIgnored = true;
		}
	}

	public Type GetKeyType()
	{
		return keyType;
	}

	public Type GetValueType()
	{
		return valueType;
	}

	internal TypeMetadata GetConverter()
	{
		return converter;
	}

	internal void SetConverter(TypeMetadata value)
	{
		converter = value;
	}

	internal bool UsesWrapper()
	{
		return usesWrapper;
	}

	internal VariadicCallback<object> DefaultConstructorProperty
	{
		get
		{
			// Built lazily from defaultConstructor and cached; a creator set in the constructor by
			// ylx takes precedence.
			if (defaultCreator == null && defaultConstructor != null)
			{
				defaultCreator = eka.atjz().aenj(defaultConstructor);
			}
			return defaultCreator;
		}
	}

	public bool GetHasCustomAdd()
	{
		return hasCustomAdd;
	}

	public void SetHasCustomAdd(bool value)
	{
		hasCustomAdd = value;
	}

	internal bool NeedsCustomConstruction()
	{
		// True when a custom add is flagged, a creator exists, or a constructor taking the pair or
		// dictionary types was found.
		if (!GetHasCustomAdd() && defaultCreator == null)
		{
			return defaultConstructor != null;
		}
		return true;
	}

	internal cou CreateWrapper(object dictionary)
	{
		// The wrapper type ahx<K,V> and its factory are built once, using the constructor that
		// takes dictionaryInterface, and reused on later calls.
		if (wrapperFactory == null)
		{
			wrapperType = typeof(ahx<, >).MakeGenericType(new Type[2] { GetKeyType(), GetValueType() });
			ConstructorInfo constructor = wrapperType.GetConstructor(new Type[1] { dictionaryInterface });
			wrapperFactory = eka.atjz().aenj(constructor);
		}
		return (cou)wrapperFactory(dictionary);
	}
}
