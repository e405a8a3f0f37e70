/// <summary>
/// Parses a CFF font into a dictionary of header, subroutine, name and encoding data, and builds
/// one glyph per charstring. ParseFontData reads the header and then the name, top DICT, string and
/// global subroutine INDEXes back to back. Each INDEX starts at the end value recorded for the one
/// before it. Offsets from the top DICT are added to bcp, while the local subroutine offset is
/// added to the private DICT's start. Every dictionary entry is added before the glyph loop,
/// because GlyphFactory receives the whole result.
/// </summary>
internal sealed class CffFontParser : CodecParameterBase {
    public CffFontParser(uint checksum, uint offset, uint length) : base(StringTable.d(2013318259), checksum, offset, length) {
    }
    public override System.Collections.Generic.Dictionary<string, object> ParseFontData(BinaryDataReader reader, ReportSettings settings) {
        System.Collections.Generic.Dictionary<string, object> result = new System.Collections.Generic.Dictionary<string, object>();
        reader.d(bcp);
        ImageInfo header = ReadHeader(reader);
        CffIndex nameIndex = ReadIndex(reader, header.GetHeight(), true);
        CffIndex topDictIndex = ReadIndex(reader, nameIndex.v(), false);
        CffIndex stringIndex = ReadIndex(reader, topDictIndex.v(), true);
        CffIndex globalSubrIndex = ReadIndex(reader, stringIndex.v(), false);
        object[] subroutines = globalSubrIndex.itk().ToArray();
        uint bias = GetSubroutineBias(globalSubrIndex.itk());
        result.Add(StringTable.d(2013325469), (object)header);
        result.Add(StringTable.d(2013316271), (object)subroutines);
        result.Add(StringTable.d(2013316286), (object)bias);
        // The first top DICT entry is required, so an empty INDEX is rejected before it is read.
        if (topDictIndex.itk().Count == 0) {
            throw new MalformedDataException();
        }
        BinaryDataReader topDictReader = new BinaryDataReader(topDictIndex.itk()[0] as byte[]);
        System.Collections.Generic.Dictionary<string, object[]> topDict = CffDataReader.d(topDictReader, 0u, topDictReader.v(), stringIndex.itk().ToArray());
        System.Collections.Generic.Dictionary<string, object[]> privateDict = null;
        // One top DICT entry gives the private DICT size in element 0 and its offset in element 1;
        // a null size counts as 0, and then both private values default to 0.
        int privateSize = (int)(topDict[StringTable.d(2013315589)][0] ?? (object)0);
        int privateOffset = 0;
        if (privateSize != 0) {
            privateOffset = (int)bcp + (int)topDict[StringTable.d(2013315589)][1];
            privateDict = CffDataReader.v(reader, (uint)privateOffset, (uint)privateSize, stringIndex.itk().ToArray());
            result.Add(StringTable.d(2013316113), privateDict[StringTable.d(2013316113)][0]);
            result.Add(StringTable.d(2013316109), privateDict[StringTable.d(2013316109)][0]);
        } else {
            result.Add(StringTable.d(2013316113), (object)0);
            result.Add(StringTable.d(2013316109), (object)0);
        }
        // Local subroutines are read only when the private DICT holds a non-zero offset for them;
        // otherwise an empty array and bias 0 are stored.
        if (privateDict != null && privateDict.ContainsKey(StringTable.d(2013316329)) && privateDict[StringTable.d(2013316329)].Length != 0 && (int)privateDict[StringTable.d(2013316329)][0] != 0) {
            int localSubrOffset = privateOffset + (int)privateDict[StringTable.d(2013316329)][0];
            CffIndex localSubrIndex = ReadIndex(reader, (uint)localSubrOffset, false);
            subroutines = localSubrIndex.itk().ToArray();
            bias = GetSubroutineBias(localSubrIndex.itk());
            result.Add(StringTable.d(2013316329), (object)subroutines);
            result.Add(StringTable.d(2013316345), (object)bias);
        } else {
            result.Add(StringTable.d(2013316329), (object)new object[0]);
            result.Add(StringTable.d(2013316345), (object)0);
        }
        CffIndex charStringIndex = ReadIndex(reader, (uint)((long)(ulong)bcp + (int)topDict[StringTable.d(2013315607)][0]), false);
        // The charstring INDEX fixes the glyph count.
        uint glyphCount = (uint)charStringIndex.itk().Count;
        string[] glyphNames;
        // Values below 3 select a fixed name list instead of a charset read from the font.
        if ((int)topDict[StringTable.d(2013316317)][0] < 3) {
            glyphNames = DefaultNames.d();
        } else {
            glyphNames = CffDataReader.kfd(reader, (uint)((long)(ulong)bcp + (int)topDict[StringTable.d(2013316317)][0]), glyphCount, stringIndex.itk().ToArray());
        }
        // Every glyph needs a name, so a list shorter than glyphCount is rejected.
        if (glyphNames == null || glyphNames.Length < glyphCount) {
            throw new MalformedDataException();
        }
        result.Add(StringTable.d(2013316317), (object)glyphNames);
        string[] encoding;
        // Values 0 and 1 pick fixed tables; any other value is an offset from bcp.
        if ((int)topDict[StringTable.d(2013316303)][0] == 0) {
            encoding = StandardStrings.d();
        } else if ((int)topDict[StringTable.d(2013316303)][0] == 1) {
            encoding = StandardStrings.v();
        } else {
            encoding = CffDataReader.d(reader, (uint)((long)(ulong)bcp + (int)topDict[StringTable.d(2013316303)][0]));
        }
        result.Add(StringTable.d(2013316303), (object)encoding);
        System.Collections.Generic.List<ChannelInfo2> glyphs = new System.Collections.Generic.List<ChannelInfo2>();
        for (uint glyphIndex = 0u; glyphIndex < glyphCount; glyphIndex++) {
            ChannelInfo2 glyph = GlyphFactory.d(charStringIndex.itk()[(int)glyphIndex], result, glyphIndex);
            glyph.d(glyphNames[(int)glyphIndex]);
            glyphs.Add(glyph);
        }
        settings.d(glyphs.ToArray());
        return result;
    }
    /// <summary>
    /// Reads size bytes big-endian: for size 2, bytes 1 and 2 give 1 × 256 + 2 = 258.
    /// </summary>
    private uint ReadOffset(BinaryDataReader reader, uint size) {
        uint value = 0u;
        for (int i = 0; i < (long)(ulong)size; i++) {
            value <<= 8;
            value += reader.d(default(System.Nullable<uint>));
        }
        return value;
    }
    /// <summary>
    /// The first value read is kept, and that value plus 4, stored as the height, is where the
    /// first ReadIndex starts, past the four single fields read next.
    /// </summary>
    private ImageInfo ReadHeader(BinaryDataReader reader) {
        ImageInfo header = new ImageInfo();
        header.SetWidth(reader.d());
        header.SetHeight(header.GetWidth() + 4u);
        header.SetColorCount(reader.d(default(System.Nullable<uint>)));
        header.SetReserved(reader.d(default(System.Nullable<uint>)));
        header.SetPlanes(reader.d(default(System.Nullable<uint>)));
        header.SetBitCount(reader.d(default(System.Nullable<uint>)));
        return header;
    }
    /// <summary>
    /// Reads count, then, for a non-zero count, an offset size and count + 1 offsets; item i spans
    /// offsets[i + 1] - offsets[i] bytes, so offsets 1, 4, 4 give a 3-byte item and an empty one.
    /// The value reader.d() returns at the end is stored so the next INDEX can start there.
    /// </summary>
    private CffIndex ReadIndex(BinaryDataReader reader, uint position, bool asText) {
        reader.d(position);
        uint start = reader.d();
        System.Collections.Generic.List<uint> offsets = new System.Collections.Generic.List<uint>();
        System.Collections.Generic.List<object> items = new System.Collections.Generic.List<object>();
        ushort count = reader.lio(default(System.Nullable<uint>));
        if (count != 0) {
            byte offsetSize = reader.d(default(System.Nullable<uint>));
            for (int i = 0; i < count + 1; i++) {
                offsets.Add(ReadOffset(reader, (uint)offsetSize));
            }
            for (int i = 0; i < count; i++) {
                // Decreasing offsets would underflow the unsigned length, so they are rejected.
                if (offsets[i + 1] < offsets[i]) {
                    throw new MalformedDataException();
                }
                byte[] data = reader.d(offsets[i + 1] - offsets[i], 0u);
                object item;
                if (asText) {
                    item = System.Text.Encoding.UTF8.GetString(data);
                } else {
                    item = data;
                }
                items.Add(item);
            }
        }
        CffIndex index = new CffIndex();
        index.d(items);
        index.d(start);
        index.v(reader.d());
        return index;
    }
    /// <summary>
    /// Picks the Type 2 charstring subroutine bias from the item count: 1239 items give 107, 1240
    /// give 1131, and 33900 or more give 32768.
    /// </summary>
    private uint GetSubroutineBias(System.Collections.Generic.List<object> items) {
        uint bias;
        if (items.Count < 1240) {
            bias = 107u;
        } else if (items.Count < 33900) {
            bias = 1131u;
        } else {
            bias = 32768u;
        }
        return bias;
    }
}
