/*
 * Reads, sizes and writes a font table whose key comes from ResourceStrings2, storing its entries
 * in a string-keyed dictionary. BuildValues reads the fixed-point value at the table start, lets a
 * generic TiffTagEntry build the common entries, and, when that value is 2, adds a per-glyph index
 * list and the decoded name strings. GetDataLength must run before WriteValues. It defaults the
 * entry under key -923341998 to 3, stores the glyph count, and for value 2 builds the index and
 * name arrays in the form WriteValues casts them to (int[] and byte[][]).
 */
using System.Collections.Generic;

/// <summary>Reads and writes the glyph name table of a font.</summary>
internal sealed class HuffmanTableCodec : TiffTagEntry
{
    public HuffmanTableCodec(Dictionary<string, object> values)
        : base(ResourceStrings2.GetString(-923530268))
    {
        this.Values = values;
    }

    public override Dictionary<string, object> BuildValues(ByteBufferReader2 reader, FontModel font)
    {
        // Tag is used as the table's start offset and Count as its byte length.
        reader.SetPosition(this.Tag);
        Dictionary<string, object> values;
        double version = reader.ReadFixed16(null);
        values = TiffTagEntry.Create(reader, font, ResourceStrings2.GetString(-923530263), this.Tag, this.Count, this.Size).BuildValues(reader, font);
        if (version == 2d)
        {
            ushort glyphCount = reader.ReadUInt16(null);
            List<ushort> nameIndices = new List<ushort>();
            for (int i = 0; i < glyphCount; i++)
            {
                nameIndices.Add(reader.ReadUInt16(null));
            }

            uint position = reader.GetPosition();
            // Everything after the index list up to the table's end is name data. For a table at
            // 100 with Count 60 and position 140, 20 bytes are read.
            uint remaining = this.Count - (position - this.Tag);
            byte[] names = reader.ReadBytes(reader.GetPosition(), remaining);
            values[ResourceStrings2.GetString(-923528049)] = nameIndices;
            values[ResourceStrings2.GetString(-923525340)] = ByteHelpers.DecodeNullTerminatedStrings(names);
        }
        else if (version == 2.5)
        {
            // A 2.5 table is recorded as 3, so GetDataLength sizes it at 32 bytes and WriteValues
            // writes no glyph data.
            values[ResourceStrings2.GetString(-923341998)] = 3d;
        }

        return values;
    }

    public override void WriteValues(ByteBufferWriter writer, FontModel font)
    {
        Dictionary<string, object> values = font[ResourceStrings2.GetString(-923530268)];
        // The fixed part is two fixed-point values, two Int16s and five UInt32s: 4 + 4 + 2 + 2 +
        // 20 = 32 bytes, which matches GetDataLength for values 1 and 3.
        writer.WriteFixedPoint((double)values[ResourceStrings2.GetString(-923341998)], null);
        writer.WriteFixedPoint((double)values[ResourceStrings2.GetString(-923531440)], null);
        writer.WriteInt16((short)values[ResourceStrings2.GetString(-923531474)], null);
        writer.WriteInt16((short)values[ResourceStrings2.GetString(-923531514)], null);
        writer.WriteUInt32((uint)values[ResourceStrings2.GetString(-923451260)], null);
        writer.WriteUInt32((uint)values[ResourceStrings2.GetString(-923528385)], null);
        writer.WriteUInt32((uint)values[ResourceStrings2.GetString(-923528436)], null);
        writer.WriteUInt32((uint)values[ResourceStrings2.GetString(-923528423)], null);
        writer.WriteUInt32((uint)values[ResourceStrings2.GetString(-923527945)], null);
        if ((double)values[ResourceStrings2.GetString(-923341998)] == 2d)
        {
            int glyphCount = font.GetGlyphs().Length;
            writer.WriteUInt16((ushort)glyphCount, null);
            int[] nameIndices = (int[])font.GetTables()[ResourceStrings2.GetString(-923530268)][ResourceStrings2.GetString(-923528049)];
            for (int i = 0; i < nameIndices.Length; i++)
            {
                writer.WriteUInt16((ushort)nameIndices[i], null);
            }

            foreach (byte[] name in (byte[][])font.GetTables()[ResourceStrings2.GetString(-923530268)][ResourceStrings2.GetString(-923525340)])
            {
                writer.WriteBytes(name, null, 0u);
            }
        }
    }

    public override uint GetDataLength(FontModel font)
    {
        int glyphCount = font.GetGlyphs().Length;
        if (font[ResourceStrings2.GetString(-923530268)][ResourceStrings2.GetString(-923341998)] == null)
        {
            font[ResourceStrings2.GetString(-923530268)][ResourceStrings2.GetString(-923341998)] = 3d;
        }

        // The glyph count is written into the last UInt32 of the fixed part.
        font[ResourceStrings2.GetString(-923530268)][ResourceStrings2.GetString(-923527945)] = (uint)glyphCount;
        if ((double)font[ResourceStrings2.GetString(-923530268)][ResourceStrings2.GetString(-923341998)] == 3d
            || (double)font[ResourceStrings2.GetString(-923530268)][ResourceStrings2.GetString(-923341998)] == 1d)
        {
            return 32u;
        }

        // For value 2 the size is 32 fixed bytes, plus 2 for the glyph count, plus 2 per glyph
        // index, plus the name bytes. For example, 3 glyphs give 40 bytes before names.
        int length = 34 + glyphCount * 2;
        List<byte[]> nameBytes = new List<byte[]>();
        List<int> nameIndices = new List<int>();
        int customCount = 0;
        for (int glyph = 0; glyph < glyphCount; glyph++)
        {
            if (glyph == 0)
            {
                nameIndices.Add(0);
            }
            else
            {
                PolylineSettings settings = font.GetGlyphs()[glyph];
                int code = settings.GetIndices().Count > 0 ? settings.GetIndices()[0] : 0;
                // Glyph 0 always gets index 0. Another glyph keeps the index that UnicodeCodeMap
                // gives for its first code, or for code 0 when it has none.
                int standardIndex = UnicodeCodeMap.GetInstance()[code];
                if (standardIndex != -1)
                {
                    nameIndices.Add(standardIndex);
                }
                else
                {
                    string label = settings.GetLabel();
                    if (string.IsNullOrEmpty(label) || label[0] < ' ')
                    {
                        // A glyph with no standard index gets 258 plus a running count. It adds
                        // one zero byte when its label is empty or starts below a space.
                        nameIndices.Add(258 + customCount++);
                        nameBytes.Add(new byte[1]);
                        length++;
                    }
                    else
                    {
                        nameIndices.Add(258 + customCount++);
                        // Otherwise the label's encoded bytes are added. If 3 glyphs give 40 bytes
                        // and one label encodes to 3 bytes, the total is 43.
                        byte[] encoded = ByteHelpers.EncodePascalString(label);
                        nameBytes.Add(encoded);
                        length += encoded.Length;
                    }
                }
            }
        }

        font.GetTables()[ResourceStrings2.GetString(-923530268)][ResourceStrings2.GetString(-923528049)] = nameIndices.ToArray();
        font.GetTables()[ResourceStrings2.GetString(-923530268)][ResourceStrings2.GetString(-923525340)] = nameBytes.ToArray();
        return (uint)length;
    }
}
