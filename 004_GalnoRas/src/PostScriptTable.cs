/*
 * Reads, writes and subsets a font 'post' table. The constructor reads the fixed header and, for
 * version 2.0, the glyph name index array and the custom glyph names. WriteBody writes back the
 * same layout. Remap zeroes the four memory fields and, for version 2.0, rebuilds the index array
 * and name list for a renumbered glyph set. All three paths accept only versions 1.0, 2.0 and 3.0
 * and throw on any other.
 */
using System;
using System.Collections.Generic;
using System.Text;

[CodecMarker]
internal sealed class PostScriptTable : BufferedWriterBase
{
    internal int version;
    internal int italicAngle;
    internal short underlinePosition;
    internal short underlineThickness;
    internal int isFixedPitch;
    internal int minMemType42;
    internal int maxMemType42;
    internal int minMemType1;
    internal int maxMemType1;
    internal int glyphNameIndexCount;
    internal int[] glyphNameIndexes;
    internal IList<string> glyphNames;

    internal PostScriptTable(BinaryStreamReader2 reader, long length)
    {
        // Saved so that name reading can stop at start + length.
        long start = reader.BaseStream.Position;
        version = reader.ReadInt32Reversed();
        italicAngle = reader.ReadInt32Reversed();
        underlinePosition = reader.ReadInt16Reversed();
        underlineThickness = reader.ReadInt16Reversed();
        isFixedPitch = reader.ReadInt32Reversed();
        minMemType42 = reader.ReadInt32Reversed();
        maxMemType42 = reader.ReadInt32Reversed();
        minMemType1 = reader.ReadInt32Reversed();
        maxMemType1 = reader.ReadInt32Reversed();

        switch (version)
        {
            // Versions 1.0 and 3.0 carry no glyph name data after the header.
            case 0x00010000:
            case 0x00030000:
                break;
            case 0x00020000:
                glyphNameIndexCount = reader.ReadUInt16Reversed();
                glyphNameIndexes = new int[glyphNameIndexCount];
                int maxIndex = 0;
                for (int i = 0; i < glyphNameIndexes.Length; i++)
                {
                    ushort index = reader.ReadUInt16Reversed();
                    glyphNameIndexes[i] = index;
                    // Indexes 0 to 257 name standard glyphs, and 258 to 32767 point into this
                    // table's own names. Larger values are left out of maxIndex. For example,
                    // indexes {5, 258, 260} give maxIndex 260 and nameCount 3.
                    if (index <= 32767)
                    {
                        maxIndex = Math.Max((int)index, maxIndex);
                    }
                }
                int nameCount = maxIndex - 258 + 1;
                // When every index is below 258, nameCount would be negative; it is clamped to 0,
                // and the loop below does not run.
                nameCount = nameCount < 0 ? 0 : nameCount;
                glyphNames = new List<string>(nameCount);
                // Stops at the end of the table, so glyphNames can hold fewer names than maxIndex
                // implies.
                for (int i = 258; i <= maxIndex && reader.BaseStream.Position < start + length; i++)
                {
                    glyphNames.Add(ReadGlyphName(reader));
                }
                break;
            default:
                throw new InvalidOperationException("Unexpected PostScript table version.");
        }
    }

    internal override void WriteBody(BigEndianWriter writer)
    {
        writer.Write(version);
        writer.Write(italicAngle);
        writer.WriteUInt16((int)underlinePosition);
        writer.WriteUInt16((int)underlineThickness);
        writer.Write(isFixedPitch);
        writer.Write(minMemType42);
        writer.Write(maxMemType42);
        writer.Write(minMemType1);
        writer.Write(maxMemType1);

        switch (version)
        {
            case 0x00010000:
            case 0x00030000:
                break;
            case 0x00020000:
                // Writes the count, the indexes and then the names in stored order, mirroring what
                // the constructor reads.
                writer.WriteUInt16(glyphNameIndexCount);
                foreach (int index in glyphNameIndexes)
                {
                    writer.WriteUInt16(index);
                }
                for (int i = 0; i < glyphNames.Count; i++)
                {
                    WriteGlyphName(glyphNames[i], writer);
                }
                return;
            default:
                throw new InvalidOperationException("Unexpected PostScript table version.");
        }
    }

    internal void Remap(SortedValueList<int> glyphMap)
    {
        // The four memory fields are reset to zero on every remap.
        minMemType42 = 0;
        maxMemType42 = 0;
        minMemType1 = 0;
        maxMemType1 = 0;
        switch (version)
        {
            case 0x00010000:
            case 0x00030000:
                break;
            case 0x00020000:
                RemapGlyphNames(glyphMap);
                return;
            default:
                throw new InvalidOperationException("Unexpected PostScript table version.");
        }
    }

    /// <summary>
    /// Each glyphMap entry pairs an old glyph id (key) with a new id (value). New ids must lie
    /// below glyphMap.Count(), or the write into indexes goes out of range.
    /// </summary>
    private void RemapGlyphNames(SortedValueList<int> glyphMap)
    {
        int[] indexes = new int[glyphMap.Count()];
        List<string> names = new List<string>();
        for (int i = 0; i < glyphMap.Count(); i++)
        {
            int oldGlyph = glyphMap.KeyAt(i);
            int newGlyph = glyphMap.ValueAt(i);
            // An old glyph beyond the old index array gets name index 0.
            int nameIndex = oldGlyph < glyphNameIndexCount ? glyphNameIndexes[oldGlyph] : 0;
            // Standard and reserved indexes are copied unchanged.
            if (nameIndex < 258 || nameIndex > 32767)
            {
                indexes[newGlyph] = (ushort)nameIndex;
            }
            else
            {
                int offset = nameIndex - 258;
                if (offset >= glyphNames.Count)
                {
                    // A custom index whose name was never read, for example because the table
                    // ended early, falls back to 0.
                    indexes[newGlyph] = 0;
                }
                else
                {
                    // Custom names are renumbered from 258 in glyphMap order, so old glyphs 3 and
                    // 7 with indexes 300 and 258 become 258 and 259. A name shared by two glyphs
                    // is stored twice.
                    names.Add(glyphNames[offset]);
                    indexes[newGlyph] = (ushort)(names.Count - 1 + 258);
                }
            }
        }
        glyphNameIndexCount = (ushort)glyphMap.Count();
        glyphNameIndexes = indexes;
        glyphNames = names;
    }

    private static string ReadGlyphName(BinaryStreamReader2 reader)
    {
        // A name is one length byte followed by that many ASCII bytes. The length is cut to the
        // bytes left in the stream.
        int length = reader.ReadUInt8();
        if (reader.BaseStream.Position + length > reader.BaseStream.Length)
        {
            length = (int)(reader.BaseStream.Length - reader.BaseStream.Position);
        }
        byte[] bytes = reader.ReadBytes(length);
        return Encoding.ASCII.GetString(bytes);
    }

    private static void WriteGlyphName(string name, BigEndianWriter writer)
    {
        // ASCII encoding gives one byte per character, so this check keeps the byte count within
        // the single length byte.
        if (name.Length > 255)
        {
            throw new InvalidOperationException("The PostScript glyph name is too long.");
        }
        byte[] bytes = Encoding.ASCII.GetBytes(name);
        writer.Write((byte)bytes.Length);
        writer.Write(bytes, 0, bytes.Length);
    }
}
