/*
 * Reads and writes a table with a nine-field header. Only for version 0x20000, the header is
 * followed by one 16-bit name index per glyph and a run of length-prefixed ASCII names. Versions
 * 0x10000 and 0x30000 carry no extra data, and any other version throws. Name indices from 258 to
 * 32767 select glyphNames[index - 258], while lower and higher ones are kept as plain numbers.
 * ResetForRebuild zeroes four header fields and, for 0x20000, renumbers the indices for a new
 * glyph order; WriteContent emits everything in the order the constructor read it.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class NameTable2 : ContentWriter
{
    internal int version;
    internal int revision;
    internal short flagsLow;
    internal short flagsHigh;
    internal int tableOffset;
    internal int tableLength;
    internal int firstEntry;
    internal int secondEntry;
    internal int thirdEntry;
    internal int indexCount;
    /// <summary>
    /// stringIndices and glyphNames stay null unless the version is 0x20000, and WriteContent and
    /// RebuildIndices rely on them only for that version.
    /// </summary>
    internal int[] stringIndices;
    internal List<string> glyphNames;

    internal NameTable2(BigEndianReader4 reader)
    {
        version = reader.ReadInt32();
        revision = reader.ReadInt32();
        flagsLow = reader.ReadInt16();
        flagsHigh = reader.ReadInt16();
        tableOffset = reader.ReadInt32();
        tableLength = reader.ReadInt32();
        firstEntry = reader.ReadInt32();
        secondEntry = reader.ReadInt32();
        thirdEntry = reader.ReadInt32();

        switch (version)
        {
            case 0x10000:
            case 0x30000:
                break;
            case 0x20000:
                indexCount = reader.ReadUInt16();
                stringIndices = new int[indexCount];
                int maxIndex = 0;
                for (int i = 0; i < stringIndices.Length; i++)
                {
                    ushort index = reader.ReadUInt16();
                    stringIndices[i] = index;
                    // Only indices up to 32767 count toward the highest name index, so higher
                    // values never make the loop below read extra names.
                    if (index <= 32767)
                    {
                        maxIndex = Math.Max((int)index, maxIndex);
                    }
                }

                // The number of stored names follows from the highest index: a maximum of 260
                // gives 260 - 258 + 1 = 3 names, while a maximum below 258 goes negative and is
                // clamped to 0.
                int nameCount = maxIndex - 258 + 1;
                nameCount = nameCount < 0 ? 0 : nameCount;
                glyphNames = new List<string>(nameCount);
                for (int i = 0; i < nameCount; i++)
                {
                    glyphNames.Add(ReadPascalString(reader));
                }
                break;
            default:
                throw new InvalidOperationException(StringDecoder.DecodeString(313136410));
        }
    }

    internal override void WriteContent(EndianBinaryWriter writer)
    {
        writer.WriteInt32(version);
        writer.WriteInt32(revision);
        writer.WriteInt16(flagsLow);
        writer.WriteInt16(flagsHigh);
        writer.WriteInt32(tableOffset);
        writer.WriteInt32(tableLength);
        writer.WriteInt32(firstEntry);
        writer.WriteInt32(secondEntry);
        writer.WriteInt32(thirdEntry);

        switch (version)
        {
            case 0x10000:
            case 0x30000:
                break;
            case 0x20000:
                writer.WriteInt16(indexCount);
                foreach (int index in stringIndices)
                {
                    writer.WriteInt16(index);
                }

                // The name count itself is not written; a reader recovers it from the highest
                // index, as the constructor does.
                for (int i = 0; i < glyphNames.Count; i++)
                {
                    WritePascalString(glyphNames[i], writer);
                }
                break;
            default:
                throw new InvalidOperationException(StringDecoder.DecodeString(313136410));
        }
    }

    internal void ResetForRebuild(FontOptions options)
    {
        tableLength = 0;
        firstEntry = 0;
        secondEntry = 0;
        thirdEntry = 0;

        switch (version)
        {
            case 0x10000:
            case 0x30000:
                break;
            case 0x20000:
                RebuildIndices(options);
                break;
            default:
                throw new InvalidOperationException(StringDecoder.DecodeString(313136410));
        }
    }

    private void RebuildIndices(FontOptions options)
    {
        // The array is indexed by GetNewGlyphIndex, so every value it returns must be below
        // GetGlyphCount.
        int[] indices = new int[options.GetGlyphCount()];
        List<string> names = new List<string>();
        for (int i = 0; i < options.GetGlyphCount(); i++)
        {
            int oldIndex = options.GetOldGlyphIndex(i);
            int newIndex = (int)options.GetNewGlyphIndex(i);
            // An old glyph index outside stringIndices is treated as name index 0.
            int nameIndex = oldIndex >= 0 && oldIndex < stringIndices.Length ? stringIndices[oldIndex] : 0;
            // A custom index whose name string is not stored is replaced by 0 instead of reading
            // past glyphNames.
            if (nameIndex >= 258 && nameIndex <= 32767 && nameIndex - 258 >= glyphNames.Count)
            {
                nameIndex = 0;
            }

            // Indices below 258 or above 32767 are copied unchanged, and custom ones take the next
            // slot in the new name list. For example, an old index 300 becomes 258 if it is the
            // first custom name met and 259 if it is the second; a repeated name is appended again
            // rather than shared.
            if (nameIndex < 258 || nameIndex > 32767)
            {
                indices[newIndex] = (ushort)nameIndex;
            }
            else
            {
                string name = glyphNames[nameIndex - 258];
                int position = names.Count;
                names.Add(name);
                indices[newIndex] = (ushort)(position + 258);
            }
        }

        indexCount = (ushort)options.GetGlyphCount();
        stringIndices = indices;
        glyphNames = names;
    }

    /// <summary>
    /// A name is one length byte followed by that many ASCII bytes.
    /// </summary>
    private static string ReadPascalString(BigEndianReader4 reader)
    {
        int length = reader.ReadByte();
        byte[] bytes = reader.ReadBytes(length);
        return Encoding.ASCII.GetString(bytes);
    }

    private static void WritePascalString(string value, EndianBinaryWriter writer)
    {
        // The length must fit the single prefix byte; ASCII encoding yields one byte per
        // character, so checking the character count is enough.
        if (value.Length > 255)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(313136433));
        }

        byte[] bytes = Encoding.ASCII.GetBytes(value);
        writer.WriteByte((byte)bytes.Length);
        writer.WriteBytes(bytes, 0, bytes.Length);
    }
}
