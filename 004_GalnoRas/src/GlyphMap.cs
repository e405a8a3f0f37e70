internal sealed partial class GlyphMap : IndexedBlock
{
    /// <summary>
    /// Reads a subtable at font.Offset() that maps one- and two-byte codes to glyphs through 256
    /// high-byte keys and their sub-headers. Each code is decoded with the encoder for the font's
    /// platform and encoding, and the method returns the resulting code-point-to-glyph map.
    /// </summary>
    public static GlyphMap Parse(BinaryStreamReader2 reader, FontEntry font)
    {
        SortedValueList<int> map = new SortedValueList<int>();
        StringEncoder encoder = StringEncoder.SelectEncoding(font.PlatformId(), font.EncodingId());
        reader.BaseStream.Position = font.Offset();
        // Two 16-bit fields that come before the language value are read and discarded.
        reader.ReadUInt16Reversed();
        reader.ReadUInt16Reversed();
        int language = reader.ReadUInt16Reversed();

        int[] subHeaderKeys = new int[256];
        for (int i = 0; i < 256; i++)
        {
            subHeaderKeys[i] = reader.ReadUInt16Reversed();
        }

        long subHeadersStart = reader.BaseStream.Position;
        int subFirstCode = reader.ReadUInt16Reversed();
        int entryCount = reader.ReadUInt16Reversed();
        int idDelta = reader.ReadInt16Reversed();
        int idRangeOffset = reader.ReadUInt16Reversed();
        // The range offset is counted from its own field, which the reader has just passed, hence
        // the minus 2. For example, an offset of 2 leaves the position unchanged, so the glyph
        // array follows directly.
        reader.BaseStream.Position += idRangeOffset - 2;

        int[] glyphs = new int[entryCount];
        for (int i = 0; i < entryCount; i++)
        {
            glyphs[i] = reader.ReadUInt16Reversed();
        }

        for (int high = 0; high < 256; high++)
        {
            int key = subHeaderKeys[high];
            // A zero key marks a single-byte code. With subFirstCode 32, high byte 65 reads
            // glyphs[33], and a zero entry there means no glyph.
            if (key == 0)
            {
                int index = high - subFirstCode;
                if (index >= 0 && index < entryCount && glyphs[index] != 0)
                {
                    int glyph = glyphs[index] + idDelta;
                    AddMapping(new byte[] { (byte)high }, glyph, map, encoder);
                }
            }
            else
            {
                // A non-zero key is used as a byte offset from the first sub-header to the
                // sub-header for two-byte codes that start with this high byte.
                reader.BaseStream.Position = subHeadersStart + key;
                int firstCode = reader.ReadUInt16Reversed();
                int count = reader.ReadUInt16Reversed();
                int delta = reader.ReadInt16Reversed();
                int rangeOffset = reader.ReadUInt16Reversed();
                if (count != 0)
                {
                    reader.BaseStream.Position += rangeOffset - 2;
                    for (int low = firstCode; low < firstCode + count; low++)
                    {
                        int value = reader.ReadUInt16Reversed();
                        if (value != 0)
                        {
                            int glyph = value + delta;
                            AddMapping(new byte[] { (byte)high, (byte)low }, glyph, map, encoder);
                        }
                    }
                }
            }
        }

        return new GlyphMap(font.PlatformId(), font.EncodingId(), language, map);
    }

    /// <summary>
    /// When two byte sequences decode to the same code point, the first one added keeps its glyph.
    /// </summary>
    private static void AddMapping(byte[] bytes, int glyph, SortedValueList<int> map, StringEncoder encoder)
    {
        int codePoint = CodePoints.CodePointAt(encoder.DecodeBytes(bytes), 0);
        if (!map.HasKey(codePoint))
        {
            map.Add(codePoint, glyph);
        }
    }
}
