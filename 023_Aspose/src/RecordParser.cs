/*
 * Parses a font table laid out like CFF into a dictionary and hands one entry per glyph to the
 * model. Starting at this.Size, it reads the four-byte header and then four INDEX structures back
 * to back, each beginning where the previous one ended. Offsets from the top dictionary, all
 * relative to this.Size, locate the private dictionary, charstrings, glyph names and encoding,
 * while local subroutines are found relative to the private dictionary. The filled dictionary goes
 * to FieldFactory for every charstring, so all its entries are added before the glyph loop runs.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class RecordParser : Field2
{
    public RecordParser(uint checksum, uint offset, uint length)
        : base(ResourceStrings.GetString(-1405745566), checksum, offset, length)
    {
    }

    public override Dictionary<string, object> ToDictionary(ByteStreamReader2 reader, FileModel model)
    {
        var dictionary = new Dictionary<string, object>();
        // this.Size serves as the table's base position; every top-dictionary offset below is
        // added to it.
        reader.Position = this.Size;
        RecordHeader header          = this.ReadHeader(reader);
        // The name and string indexes are decoded as UTF-8 text, while the top-dictionary and
        // subroutine indexes stay raw byte arrays.
        SectionData nameIndex        = this.ReadIndex(reader, header.GetEnd(), true);
        SectionData topDictIndex     = this.ReadIndex(reader, nameIndex.GetEnd(), false);
        SectionData stringIndex      = this.ReadIndex(reader, topDictIndex.GetEnd(), true);
        SectionData globalSubrIndex  = this.ReadIndex(reader, stringIndex.GetEnd(), false);
        object[] globalSubrs = globalSubrIndex.GetItems().ToArray();
        // The bias depends only on the global subroutine count; for example 500 subroutines give
        // 107.
        var bias = this.GetBias(globalSubrIndex.GetItems());
        dictionary.Add(ResourceStrings.GetString(-1405738164), header);
        dictionary.Add(ResourceStrings.GetString(-1405743298), globalSubrs);
        dictionary.Add(ResourceStrings.GetString(-1405743327), bias);
        // Only the first top dictionary is read; an empty top-dictionary index makes this [0]
        // access throw.
        var topDictReader = new ByteStreamReader2((byte[])topDictIndex.GetItems()[0]);
        Dictionary<string, object[]> topDict = CffDictParser.ReadTopDict(topDictReader, 0u, topDictReader.Length, stringIndex.GetItems().ToArray());
        Dictionary<string, object[]> privateDict = null;
        // This entry holds a size at [0] and an offset at [1]; a null size counts as 0 and skips
        // the private dictionary.
        var privateSize   = (int)(topDict[ResourceStrings.GetString(-1405744684)][0] ?? 0);
        var privateOffset = 0;
        if (privateSize != 0)
        {
            // The stored offset is relative to the table start, so this.Size is added to make it a
            // reader position; privateOffset is kept for the local subroutine lookup.
            privateOffset = (int)this.Size + (int)topDict[ResourceStrings.GetString(-1405744684)][1];
            privateDict = CffDictParser.ReadPrivateDict(reader, (uint)privateOffset, (uint)privateSize, stringIndex.GetItems().ToArray());
            dictionary.Add(ResourceStrings.GetString(-1405743168), privateDict[ResourceStrings.GetString(-1405743168)][0]);
            dictionary.Add(ResourceStrings.GetString(-1405743140), privateDict[ResourceStrings.GetString(-1405743140)][0]);
        }
        else
        {
            // Zero defaults keep both keys present, so the dictionary has the same keys with or
            // without a private dictionary.
            dictionary.Add(ResourceStrings.GetString(-1405743168), 0);
            dictionary.Add(ResourceStrings.GetString(-1405743140), 0);
        }

        // Local subroutines are read only when the private dictionary has this entry with a
        // nonzero first value; that value is relative to privateOffset, not to this.Size.
        if (privateDict != null && privateDict.ContainsKey(ResourceStrings.GetString(-1405743112)) &&
            privateDict[ResourceStrings.GetString(-1405743112)].Length != 0 && (int)privateDict[ResourceStrings.GetString(-1405743112)][0] != 0)
        {
            var localSubrOffset         = privateOffset + (int)privateDict[ResourceStrings.GetString(-1405743112)][0];
            SectionData localSubrIndex  = this.ReadIndex(reader, (uint)localSubrOffset, false);
            var localSubrs              = localSubrIndex.GetItems().ToArray();
            // The bias variable is reused, so the stored local bias comes from the local count;
            // for example 2000 local subroutines give 1131.
            bias = this.GetBias(localSubrIndex.GetItems());
            dictionary.Add(ResourceStrings.GetString(-1405743112), localSubrs);
            dictionary.Add(ResourceStrings.GetString(-1405743128), bias);
        }
        else
        {
            // An empty array and a zero bias are stored when there are no local subroutines,
            // keeping both keys present.
            dictionary.Add(ResourceStrings.GetString(-1405743112), new object[0]);
            dictionary.Add(ResourceStrings.GetString(-1405743128), 0);
        }

        var charStringsIndex = this.ReadIndex(reader, (uint)(this.Size + (int)topDict[ResourceStrings.GetString(-1405744698)][0]), false);
        // The number of charstrings is the glyph count used for names and entries.
        var glyphCount       = (uint)charStringsIndex.GetItems().Count;
        var glyphNames       = (string[])null;
        // Values below 3 select the table from StringTable; anything larger is an offset from
        // this.Size to names read for glyphCount glyphs.
        if ((int)topDict[ResourceStrings.GetString(-1405743348)][0] < 3)
        {
            glyphNames = StringTable.GetStrings();
        }
        else
        {
            glyphNames = CffDictParser.ReadGlyphNames(reader, (uint)(this.Size + (int)topDict[ResourceStrings.GetString(-1405743348)][0]), glyphCount,
                stringIndex.GetItems().ToArray());
        }

        dictionary.Add(ResourceStrings.GetString(-1405743348), glyphNames);
        var encodingNames = (string[])null;
        // 0 and 1 choose the two built-in name lists; any other value is an offset from this.Size.
        if ((int)topDict[ResourceStrings.GetString(-1405743330)][0] == 0)
        {
            encodingNames = ListNames.GetStandardNames();
        }
        else if ((int)topDict[ResourceStrings.GetString(-1405743330)][0] == 1)
        {
            encodingNames = ListNames.GetExpertNames();
        }
        else
        {
            encodingNames = CffDictParser.ReadEncodingNames(reader, (uint)(this.Size + (int)topDict[ResourceStrings.GetString(-1405743330)][0]));
        }

        dictionary.Add(ResourceStrings.GetString(-1405743330), encodingNames);
        var entries = new List<FieldEntry>();
        for (var index = 0u; index < glyphCount; index += 1u)
        {
            // Each entry is built from its raw charstring bytes, the shared dictionary and its
            // glyph index; glyphs beyond the end of the name array get no SetName call.
            FieldEntry entry = FieldFactory.Create(charStringsIndex.GetItems()[(int)index], dictionary, index);
            if (glyphNames != null && index < (uint)glyphNames.Length)
            {
                entry.SetName(glyphNames[(int)index]);
            }
            entries.Add(entry);
        }

        // Entries go to the model in charstring order, while the dictionary itself is the return
        // value.
        model.SetEntries(entries.ToArray());
        return dictionary;
    }

    /// <summary>
    /// Reads size bytes as a big-endian unsigned number: bytes 01 02 with size 2 give 0x0102 = 258.
    /// A size of 0 returns 0, and sizes above 4 shift earlier bytes out of the uint.
    /// </summary>
    private uint ReadOffset(ByteStreamReader2 reader, uint size)
    {
        var value = 0u;
        for (var i = 0; i < size; i++)
        {
            value = (value << 8) + reader.ReadByte(null);
        }

        return value;
    }

    private RecordHeader ReadHeader(ByteStreamReader2 reader)
    {
        var header = new RecordHeader();
        header.SetStart(reader.Position);
        // End is fixed four bytes after start, covering the four bytes read here, and the name
        // index is read from there.
        header.SetEnd(header.GetStart() + 4u);
        header.SetMajorVersion(reader.ReadByte(null));
        header.SetMinorVersion(reader.ReadByte(null));
        header.SetHeaderSize(reader.ReadByte(null));
        header.SetOffsetSize(reader.ReadByte(null));
        return header;
    }

    private SectionData ReadIndex(ByteStreamReader2 reader, uint position, bool asText)
    {
        reader.Position = position;
        uint start   = reader.Position;
        var offsets  = new List<uint>();
        var items    = new List<object>();
        // A count of 0 means an empty index with no offset-size byte, so the index occupies only
        // these two bytes.
        var count    = reader.ReadUInt16(null);
        if (count != 0)
        {
            byte offsetSize = reader.ReadByte(null);
            var from = 0;
            // There are count + 1 offsets, each offsetSize bytes wide; item i spans offsets[i] to
            // offsets[i + 1].
            var to   = count + 1;
            for (var i = from; i < to; i++)
            {
                offsets.Add(this.ReadOffset(reader, offsetSize));
            }

            from = 0;
            to   = count;
            for (var i = from; i < to; i++)
            {
                // Only differences between offsets matter, since items are read one after another
                // from the current position; offsets 1, 4, 6 give items of 3 and 2 bytes. A
                // decreasing pair or a length beyond the remaining bytes throws FormatException.
                if (offsets[i + 1] < offsets[i] ||
                    offsets[i + 1] - offsets[i] > (long)reader.Length - (long)reader.Position)
                {
                    throw new FormatException();
                }

                var bytes = reader.ReadBytes(offsets[i + 1] - offsets[i], 0u);
                object item;
                if (asText)
                {
                    item = Encoding.UTF8.GetString(bytes);
                }
                else
                {
                    item = bytes;
                }

                items.Add(item);
            }
        }

        var result = new SectionData();
        result.SetItems(items);
        result.SetStart(start);
        // End is the position after the last item, which the caller uses as the start of the next
        // index.
        result.SetEnd(reader.Position);
        return result;
    }

    /// <summary>
    /// Picks the subroutine bias from the item count: fewer than 1240 gives 107, fewer than 33900
    /// gives 1131, otherwise 32768; an empty list gives 107.
    /// </summary>
    private uint GetBias(List<object> items)
    {
        uint bias;
        if (items.Count < 1240)
        {
            bias = 107u;
        }
        else if (items.Count < 33900)
        {
            bias = 1131u;
        }
        else
        {
            bias = 32768u;
        }

        return bias;
    }
}
