/*
 * Parses a font program laid out as a header followed by chained indexes, starting at the byte
 * offset in Tag. It reads the header and the name, top-dictionary, string and global-subroutine
 * indexes. It then reads the private dictionary and local subroutines that the top dictionary
 * points to, and finally the charstrings. Each parsed piece is stored in the returned dictionary
 * under resource-string keys. Each charstring is decoded against that dictionary into a
 * PolylineSettings, and these are stored on the caller's FontModel. Each index is found from the
 * end position of the one before it, which ReadIndex leaves in the group's flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor.FileFormats.VisioDataSources;
using ZenviNor.ImageOptions;

internal sealed class DictionaryObjectReader : TiffTagEntry
{
	public override Dictionary<string, object> BuildValues(ByteBufferReader2 value, FontModel vsdataReadResult)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		// Offsets read from the top dictionary are relative to Tag, and the header starts exactly
		// at Tag.
		value.SetPosition(this.Tag);
		PixelHeaderInfo header = this.ReadHeader(value);
		// The four indexes sit back to back. The name index starts four bytes past the header
		// start, and each later index starts where the previous one ended.
		RecordGroup nameIndex = this.ReadIndex(value, header.GetDataLength(), true);
		RecordGroup topDictIndex = this.ReadIndex(value, nameIndex.GetFlags(), false);
		RecordGroup stringIndex = this.ReadIndex(value, topDictIndex.GetFlags(), true);
		RecordGroup globalSubrIndex = this.ReadIndex(value, stringIndex.GetFlags(), false);
		object[] array = globalSubrIndex.GetRecords().ToArray();
		uint num3 = this.GetSubroutineBias(globalSubrIndex.GetRecords());
		dictionary.Add(ResourceStrings2.GetString(-923530704), header);
		dictionary.Add(ResourceStrings2.GetString(-923531330), array);
		dictionary.Add(ResourceStrings2.GetString(-923531345), num3);
		// Only the first top-dictionary record is parsed. An empty top-dictionary index makes this
		// indexing throw.
		ByteBufferReader2 topDictReader = new ByteBufferReader2(topDictIndex.GetRecords()[0] as byte[]);
		Dictionary<string, object[]> dictionary2 = CffParser.ReadTopDict(topDictReader, 0u, topDictReader.GetLength(), stringIndex.GetRecords().ToArray());
		Dictionary<string, object[]> dictionary3 = null;
		// The first value under this key is the private dictionary's size, and null counts as 0. A
		// size of 0 skips the private dictionary and stores 0 for both of its outputs.
		int num4 = (int)((dictionary2[ResourceStrings2.GetString(-923527132)][0] == null) ? 0 : dictionary2[ResourceStrings2.GetString(-923527132)][0]);
		int num5 = 0;
		if (num4 != 0)
		{
			// The second value is the private dictionary's offset from Tag. For example, Tag 100
			// and offset 400 put it at byte 500.
			num5 = (int)this.Tag + (int)dictionary2[ResourceStrings2.GetString(-923527132)][1];
			dictionary3 = CffParser.ReadPrivateDict(value, (uint)num5, (uint)num4, stringIndex.GetRecords().ToArray());
			dictionary.Add(ResourceStrings2.GetString(-923531759), dictionary3[ResourceStrings2.GetString(-923531759)][0]);
			dictionary.Add(ResourceStrings2.GetString(-923531283), dictionary3[ResourceStrings2.GetString(-923531283)][0]);
		}
		else
		{
			dictionary.Add(ResourceStrings2.GetString(-923531759), 0);
			dictionary.Add(ResourceStrings2.GetString(-923531283), 0);
		}
		if (dictionary3 != null && dictionary3.ContainsKey(ResourceStrings2.GetString(-923531319)) && dictionary3[ResourceStrings2.GetString(-923531319)].Length != 0 && (int)dictionary3[ResourceStrings2.GetString(-923531319)][0] != 0)
		{
			// A non-zero local-subroutine offset is relative to the private dictionary's start.
			// With the private dictionary at 500 and an offset of 60, the index is read at 560.
			// Without such an offset, an empty array and a bias of 0 are stored.
			int num6 = num5 + (int)dictionary3[ResourceStrings2.GetString(-923531319)][0];
			RecordGroup localSubrIndex = this.ReadIndex(value, (uint)num6, false);
			array = localSubrIndex.GetRecords().ToArray();
			num3 = this.GetSubroutineBias(localSubrIndex.GetRecords());
			dictionary.Add(ResourceStrings2.GetString(-923531319), array);
			dictionary.Add(ResourceStrings2.GetString(-923531271), num3);
		}
		else
		{
			dictionary.Add(ResourceStrings2.GetString(-923531319), new object[0]);
			dictionary.Add(ResourceStrings2.GetString(-923531271), 0);
		}
		// The charstrings index lies at a top-dictionary offset from Tag, and its record count
		// sets how many glyphs are decoded below.
		RecordGroup charStringsIndex = this.ReadIndex(value, (uint)((long)this.Tag + (long)((ulong)((int)dictionary2[ResourceStrings2.GetString(-923527082)][0]))), false);
		uint num7 = (uint)charStringsIndex.GetRecords().Count;
		string[] array2;
		// A value below 3 selects the built-in table from StringTable2. Any other value is an
		// offset from Tag, where names for num7 glyphs are read.
		if ((int)dictionary2[ResourceStrings2.GetString(-923531299)][0] < 3)
		{
			array2 = StringTable2.GetStrings();
		}
		else
		{
			array2 = CffParser.ReadStrings(value, (uint)((long)this.Tag + (long)((ulong)((int)dictionary2[ResourceStrings2.GetString(-923531299)][0]))), num7, stringIndex.GetRecords().ToArray());
		}
		dictionary.Add(ResourceStrings2.GetString(-923531299), array2);
		string[] array3;
		// Here 0 and 1 pick one of two predefined name tables; any other value is an offset from
		// Tag to read the names from.
		if ((int)dictionary2[ResourceStrings2.GetString(-923359247)][0] == 0)
		{
			array3 = GlyphNameTables.GetStandardNames();
		}
		else if ((int)dictionary2[ResourceStrings2.GetString(-923359247)][0] == 1)
		{
			array3 = GlyphNameTables.GetAlternateNames();
		}
		else
		{
			array3 = CffParser.ReadGlyphNames(value, (uint)((long)this.Tag + (long)((ulong)((int)dictionary2[ResourceStrings2.GetString(-923359247)][0]))));
		}
		dictionary.Add(ResourceStrings2.GetString(-923359247), array3);
		List<PolylineSettings> list = new List<PolylineSettings>();
		int i = 0;
		while ((long)i < (long)((ulong)num7))
		{
			PolylineSettings settings = CharStringDecoder.Decode(charStringsIndex.GetRecords()[i], dictionary, (uint)i);
			// Each glyph is labelled from array2 at its own index; glyphs past the end of array2
			// get no label.
			if (array2 != null && i < array2.Length)
			{
				settings.SetLabel(array2[i]);
			}
			list.Add(settings);
			i++;
		}
		vsdataReadResult.SetItems(list.ToArray());
		return dictionary;
	}

	/// <summary>
	/// Assembles byteWidth bytes with the most significant byte first. For example, width 2 reading
	/// 0x01 then 0x02 yields 0x0102, which is 258. ReadIndex only passes widths from 1 to 4, so the
	/// result fits in 32 bits.
	/// </summary>
	private uint ReadBigEndian(ByteBufferReader2 value, uint byteWidth)
	{
		uint num = 0u;
		long num2 = 0L;
		while (num2 < (long)((ulong)byteWidth))
		{
			num <<= 8;
			num += (uint)value.ReadByte(null);
			num2 += 1L;
		}
		return num;
	}

	private PixelHeaderInfo ReadHeader(ByteBufferReader2 stream)
	{
		PixelHeaderInfo header = new PixelHeaderInfo();
		header.SetDataOffset(stream.GetPosition());
		// DataLength is set to the offset four bytes past the header start, and BuildValues begins
		// the name index there.
		header.SetDataLength(header.GetDataOffset() + 4u);
		header.SetFlagsA(stream.ReadByte(null));
		header.SetFlagsB(stream.ReadByte(null));
		header.SetFlagsC(stream.ReadByte(null));
		header.SetFlagsD(stream.ReadByte(null));
		return header;
	}

	private RecordGroup ReadIndex(ByteBufferReader2 stream, uint offset, bool treatAsASCII)
	{
		stream.SetPosition(offset);
		uint num = stream.GetPosition();
		List<uint> list = new List<uint>();
		List<object> list2 = new List<object>();
		// A count of 0 means an empty index with no offset-size byte and no offsets, so the index
		// ends right after these two bytes.
		ushort num2 = stream.ReadUInt16(null);
		if (num2 != 0)
		{
			byte b = stream.ReadByte(null);
			if (b < 1 || b > 4)
			{
				throw new InvalidDataException("Invalid offset size in font index.");
			}
			int i = 0;
			// An index of n records stores n + 1 offsets, and record k spans from offset k to
			// offset k + 1.
			int num3 = (int)num2 + 1;
			while (i < num3)
			{
				list.Add(this.ReadBigEndian(stream, b));
				i++;
			}
			// Offsets must not decrease, and no record may end more than the remaining stream
			// bytes past the first offset. For example, offsets 1, 5, 3 fail at the second record.
			long available = (long)stream.GetLength() - (long)stream.GetPosition();
			for (int k = 0; k < (int)num2; k++)
			{
				if (list[k + 1] < list[k] || (long)list[k + 1] - (long)list[0] > available)
				{
					throw new InvalidDataException("Invalid offsets in font index.");
				}
			}
			int j = 0;
			int num4 = (int)num2;
			while (j < num4)
			{
				byte[] value = stream.ReadBytes(list[j + 1] - list[j], 0u);
				object item;
				if (treatAsASCII)
				{
					// String indexes decode each record as UTF-8; other indexes keep raw byte
					// arrays.
					item = Encoding.UTF8.GetString(value);
				}
				else
				{
					item = value;
				}
				list2.Add(item);
				j++;
			}
		}
		RecordGroup group = new RecordGroup();
		group.SetRecords(list2);
		// Version keeps the index's start, and Flags keeps the position just after its last
		// record, which is where the next index begins.
		group.SetVersion(num);
		group.SetFlags(stream.GetPosition());
		return group;
	}

	/// <summary>
	/// Picks the subroutine bias from the count: below 1240 gives 107, below 33900 gives 1131,
	/// otherwise 32768. For example, 2000 subroutines give 1131.
	/// </summary>
	private uint GetSubroutineBias(List<object> arr)
	{
		uint result;
		if (arr.Count < 1240)
		{
			result = 107u;
		}
		else if (arr.Count < 33900)
		{
			result = 1131u;
		}
		else
		{
			result = 32768u;
		}
		return result;
	}
}
