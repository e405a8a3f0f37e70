/*
 * Builds one output binary from three byte buffers taken from a PayloadSplitter: the first is
 * parsed as a table of tagged entries, and the other two feed only the glyph decoder. Serialize
 * parses the entry table, ProcessEntries wraps each entry's bytes and rebuilds the entries that
 * depend on other entries, OrderEntries fixes the payload order, and BuildOutput lays out a
 * 12-byte header, one 16-byte directory record per entry and 4-byte-aligned payloads. Checksums
 * are taken inside BuildOutput, so any change to entry bytes has to happen before it runs.
 */
using System;
using System.Collections;

internal sealed class BinaryPackager
{
	/// <summary>
	/// Parsed by EntryTable2 and also used as the source buffer for every entry's bytes, which are
	/// addressed by the entry's Minor offset and Patch length.
	/// </summary>
	private byte[] prefixData;

	/// <summary>
	/// This buffer and the next one are only handed to GlyphStreamDecoder, together with the glyph
	/// entry's own bytes.
	/// </summary>
	private byte[] middleData;

	private byte[] suffixData;

	/// <summary>
	/// Each of the splitter's three parts is passed through ByteCompression.Compress once here, and
	/// Serialize works only on those results.
	/// </summary>
	public BinaryPackager(PayloadSplitter splitter)
	{
		prefixData = ByteCompression.Compress(splitter.Prefix);
		middleData = ByteCompression.Compress(splitter.Middle);
		suffixData = ByteCompression.Compress(splitter.Suffix);
	}

	public byte[] Serialize()
	{
		EntryTable2 table = new EntryTable2(prefixData);
		EntryWriter4[] entries = ProcessEntries(table);
		return BuildOutput(entries);
	}

	/// <summary>
	/// One pass copies each entry's bytes and wraps header-like tags in typed writers. Tags whose
	/// content depends on other entries only have their slot index remembered in the pass and are
	/// rebuilt after the loop, because the table may list them before the entries they need.
	/// </summary>
	private EntryWriter4[] ProcessEntries(EntryTable2 table)
	{
		EntryWriter4[] entries;
		GlyphStreamDecoder.DecodedGlyphSet glyphSet;
		int index = 0;
		// One slot per table entry, filled in table order; OrderEntries rearranges them
		// afterwards.
		entries = new EntryWriter4[(int)table.EntryCount];
		byte[] data;
		FileHeader10 fileHeader = null;
		FileHeader14 sizeHeader = null;
		ImageHeader7 imageHeader = null;
		HeaderRecord10 headerRecord = null;
		int lookupIndex = 0;
		int offsetsIndex = 0;
		int pixelIndex = 0;
		int glyphIndex = 0;
		bool hasGlyphs = false;
		bool hasPixelData = false;
		bool hasLookup = false;
		foreach (VersionInfo2 item in table.Entries)
		{
			data = new byte[(int)item.Patch];
			Buffer.BlockCopy(prefixData, (int)item.Minor, data, 0, data.Length);
			if (item.dyag == FourCharCodes.KnownFourCc03)
			{
				fileHeader = new FileHeader10(data);
				entries[index] = fileHeader;
			}
			else if (item.dyag == FourCharCodes.KnownFourCc13)
			{
				// Only the index is kept here; the slot gets the raw bytes below and is replaced
				// by the decoder's offsets when glyphs are present.
				offsetsIndex = index;
			}
			else if (item.dyag == FourCharCodes.KnownFourCc10)
			{
				entries[index] = new EntryWriter4(item.dyag, ColorKeyCodec.epra(data));
			}
			else if (item.dyag == FourCharCodes.KnownFourCc06)
			{
				imageHeader = new ImageHeader7(data);
				entries[index] = imageHeader;
			}
			else if (item.dyag == FourCharCodes.KnownFourCc27)
			{
				pixelIndex = index;
				hasPixelData = true;
			}
			else if (item.dyag == FourCharCodes.KnownFourCc04)
			{
				sizeHeader = new FileHeader14(data);
				entries[index] = sizeHeader;
			}
			else if (item.dyag == FourCharCodes.KnownFourCc05)
			{
				lookupIndex = index;
				hasLookup = true;
			}
			else if (item.dyag == FourCharCodes.KnownFourCc12)
			{
				hasGlyphs = true;
				glyphIndex = index;
			}
			else if (item.dyag == FourCharCodes.KnownFourCc31)
			{
				entries[index] = new EntryWriter4(item.dyag, ChunkPayloadCodec.cdjz(data));
			}
			else if (item.dyag == FourCharCodes.KnownFourCc08)
			{
				headerRecord = new HeaderRecord10(data);
				entries[index] = headerRecord;
			}
			// Unhandled tags and every deferred tag get a plain writer over the raw bytes, so no
			// slot stays null after the loop.
			if (entries[index] == null)
			{
				entries[index] = new EntryWriter4(item.dyag, data);
			}
			index++;
		}
		// Runs after the loop because it needs the count from the KnownFourCc04 header, which may
		// come later in the table.
		if (hasLookup)
		{
			entries[lookupIndex] = new LookupTable16(sizeHeader.Count, entries[lookupIndex].Data);
		}
		// Needs the converted lookup table, so it must follow the block above; it also relies on
		// the image header and file header having been parsed.
		if (hasPixelData)
		{
			entries[pixelIndex] = new EntryWriter4(FourCharCodes.KnownFourCc27, RowCodec.RebuildPixelData((LookupTable16)entries[lookupIndex], entries[pixelIndex].Data, imageHeader.Flags, fileHeader.chic));
		}
		// Set on every call, true only when a KnownFourCc27 entry was seen.
		fileHeader.SetLockedFlag(hasPixelData);
		if (hasGlyphs)
		{
			// The decoded result replaces both the glyph entry and the KnownFourCc13 entry and
			// supplies the bounds and maxima written into the three headers below.
			GlyphStreamDecoder decoder = new GlyphStreamDecoder(entries[glyphIndex].Data, middleData, suffixData);
			glyphSet = decoder.Decode(imageHeader.Flags, (LookupTable16)entries[lookupIndex]);
			entries[offsetsIndex] = new EntryWriter4(FourCharCodes.KnownFourCc13, glyphSet.Offsets);
			entries[glyphIndex] = new EntryWriter4(FourCharCodes.KnownFourCc12, glyphSet.Glyphs);
			// 1 when the decoder reports long offsets, otherwise 0.
			fileHeader.SetTolerance(glyphSet.LongOffsets ? ((short)1) : ((short)0));
			fileHeader.SetRightMargin(glyphSet.MaxX);
			fileHeader.SetBottomMargin(glyphSet.MaxY);
			fileHeader.SetLeftMargin(glyphSet.MinX);
			fileHeader.SetTopMargin(glyphSet.MinY);
			imageHeader.SetChecksumHigh(glyphSet.TotalComponents);
			imageHeader.SetChecksumLow(glyphSet.MaxHintLength);
			sizeHeader.SetDepth(glyphSet.MaxRight);
			sizeHeader.SetXResolution(glyphSet.MinLeft);
			sizeHeader.SetYResolution(glyphSet.MinAdvance);
			sizeHeader.SetColorCount(glyphSet.MaxLeft);
			// Width is only ever lowered to MaxY and height only ever raised to MinY; a value
			// already within that bound is kept.
			if (sizeHeader.GetWidth() > glyphSet.MaxY)
			{
				sizeHeader.SetWidth(glyphSet.MaxY);
			}
			if (sizeHeader.GetHeight() < glyphSet.MinY)
			{
				sizeHeader.SetHeight(glyphSet.MinY);
			}
		}
		// Runs after the glyph step, so the copied top margin is the one just set from MinY when
		// glyphs were decoded; a slot of zero or less is left unchanged. A KnownFourCc08 entry
		// must exist, since headerRecord is used without a check.
		if (headerRecord.GetSlot() > 0)
		{
			headerRecord.SetSlot(fileHeader.GetTopMargin());
		}
		return OrderEntries(entries);
	}

	/// <summary>
	/// Listed tags come first in list order, each taking the first entry with that tag, and the
	/// rest follow in their original order. For example [KnownFourCc12, X, KnownFourCc03] with X
	/// unlisted becomes [KnownFourCc03, KnownFourCc12, X]. An entry whose tag matches one already
	/// placed is not appended, so tags must be unique for every slot to be filled.
	/// </summary>
	private static EntryWriter4[] OrderEntries(EntryWriter4[] entries)
	{
		int count;
		EntryWriter4[] ordered = new EntryWriter4[entries.Length];
		count = 0;
		string[] order = new string[18]
		{
			FourCharCodes.KnownFourCc03, FourCharCodes.KnownFourCc04, FourCharCodes.KnownFourCc06, FourCharCodes.KnownFourCc08, FourCharCodes.KnownFourCc05, FourCharCodes.euli, FourCharCodes.KnownFourCc31, FourCharCodes.KnownFourCc27, FourCharCodes.KnownFourCc02, FourCharCodes.KnownFourCc11,
			FourCharCodes.KnownFourCc14, FourCharCodes.KnownFourCc10, FourCharCodes.KnownFourCc13, FourCharCodes.KnownFourCc12, FourCharCodes.KnownFourCc28, FourCharCodes.KnownFourCc07, FourCharCodes.KnownFourCc09, FourCharCodes.KnownFourCc26
		};
		for (int orderIndex = 0; orderIndex < order.Length; orderIndex++)
		{
			string tag = order[orderIndex];
			for (int entryIndex = 0; entryIndex < entries.Length; entryIndex++)
			{
				if (entries[entryIndex].Header.dyag == tag)
				{
					ordered[count] = entries[entryIndex];
					count++;
					break;
				}
			}
		}
		bool found;
		for (int entryIndex = 0; entryIndex < entries.Length; entryIndex++)
		{
			string tag = entries[entryIndex].Header.dyag;
			found = false;
			for (int orderedIndex = 0; orderedIndex < count; orderedIndex++)
			{
				if (tag == ordered[orderedIndex].Header.dyag)
				{
					found = true;
					break;
				}
			}
			if (!found)
			{
				ordered[count] = entries[entryIndex];
				count++;
			}
		}
		return ordered;
	}

	/// <summary>
	/// Payloads are copied after the directory in the given order, each at an aligned offset stored
	/// in Minor with its checksum stored in Major. The directory is then written sorted by numeric
	/// tag code, and the whole-buffer checksum adjustment is written last.
	/// </summary>
	private byte[] BuildOutput(EntryWriter4[] entries)
	{
		int size = 12 + 16 * entries.Length;
		foreach (EntryWriter4 entry in entries)
		{
			// Rounds each length up to a multiple of 4: Patch 5 gives 8 and Patch 8 stays 8. The
			// padding bytes stay zero because the array is freshly allocated.
			size += (int)((entry.Header.Patch + 4u - 1u) & 0xFFFFFFFFFFFFFFFCul);
		}
		byte[] output = new byte[size];
		int offset = 12 + 16 * entries.Length;
		BigEndianReader2 reader = new BigEndianReader2(output);
		foreach (EntryWriter4 entry in entries)
		{
			entry.Header.Minor = (uint)offset;
			reader.SetPosition(offset);
			Buffer.BlockCopy(entry.Data, 0, output, offset, entry.Data.Length);
			// Sums Patch bytes rounded up to whole 4-byte words, so with Patch 5 two words are
			// read, the second holding three zero padding bytes.
			entry.Header.Major = CalculateChecksum(reader, (int)entry.Header.Patch);
			offset += (int)((entry.Header.Patch + 4u - 1u) & 0xFFFFFFFFFFFFFFFCul);
		}
		// entrySelector is the integer part of log2 of the entry count and searchRange the
		// matching power of two; for 10 entries these are 3 and 8, so the header holds 128, 3 and
		// (10 - 8) * 16 = 32.
		ushort entrySelector = (ushort)(Math.Log10(entries.Length) / Math.Log10(2.0));
		ushort searchRange = (ushort)Math.Pow(2.0, entrySelector);
		BufferWriter writer = new BufferWriter(output);
		// The header is this 32-bit value followed by four 16-bit fields, 12 bytes in all, and the
		// directory records follow directly after it.
		writer.Write(65536);
		writer.Write((ushort)entries.Length);
		writer.Write((ushort)(searchRange * 16));
		writer.Write(entrySelector);
		writer.Write((ushort)((entries.Length - searchRange) * 16));
		FileHeader10 fileHeader = null;
		SortedList sortedList = new SortedList();
		foreach (EntryWriter4 entry in entries)
		{
			// Keying by the encoded tag sorts the directory numerically; SortedList.Add throws
			// ArgumentException if two entries share a tag.
			sortedList.Add(FourCharCodes.EncodeFourCc(entry.Header.dyag), entry);
		}
		foreach (uint key in sortedList.Keys)
		{
			EntryWriter4 entry = (EntryWriter4)sortedList[key];
			writer.Write(FourCharCodes.EncodeFourCc(entry.Header.dyag));
			writer.Write(entry.Header.Major);
			writer.Write(entry.Header.Minor);
			writer.Write(entry.Header.Patch);
			if (entry.Header.dyag == FourCharCodes.KnownFourCc03)
			{
				fileHeader = (FileHeader10)entry;
			}
		}
		// Must follow the directory write so the sum covers the complete buffer. The result lands
		// 8 bytes into the KnownFourCc03 payload, after that entry's own checksum was already
		// taken, and a KnownFourCc03 entry must exist because fileHeader is used without a check.
		writer.SetPosition((int)fileHeader.Header.Minor + 8);
		reader.SetPosition(0);
		writer.Write(2981146554u - CalculateChecksum(reader, reader.GetLength()));
		return output;
	}

	/// <summary>
	/// Reads whole 32-bit words from the reader's current position, so callers set the position
	/// first; the uint sum wraps on overflow in unchecked code.
	/// </summary>
	private static uint CalculateChecksum(BigEndianReader2 reader, int length)
	{
		uint sum = 0u;
		int position = 0;
		while (position < length)
		{
			sum += reader.ReadUInt32();
			position += 4;
		}
		return sum;
	}
}
