/*
 * Reads, writes and renumbers a font table block made of a fixed big-endian header. In version
 * 0x00020000 only, the header is followed by one name index per glyph and a run of length-prefixed
 * ASCII names. Indices from 258 to 32767 point into that run, and other indices have no stored
 * string here. The constructor parses the block, WriteContent writes the same layout back, and
 * Reindex rewrites the indices when glyphs are renumbered. A version other than the three
 * constants throws InvalidOperationException in all three.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A font table block that maps glyphs to standard or custom names.
/// </summary>
internal sealed class StringTableBlock : BinarySerializable
{
    private const int VersionWithoutNames = 0x00010000;
    private const int VersionWithNames = 0x00020000;
    private const int VersionWithoutNames3 = 0x00030000;
    private const int FirstCustomIndex = 258;
    private const int MaxCustomIndex = 32767;

    internal int Version;
    internal int Revision;
    internal short Flags;
    internal short Level;
    internal int Width;
    internal int Index;
    internal int IndexMax;
    internal int Limit;
    internal int LimitMax;
    internal int StringCount;
    internal int[] StringIndices;
    internal List<string> Strings;

    /// <summary>
    /// The header is seven 32-bit fields and two 16-bit fields, 32 bytes in all, read in
    /// declaration order.
    /// </summary>
    internal StringTableBlock(BigEndianReader3 reader)
    {
        Version = reader.ReadBigInt32();
        Revision = reader.ReadBigInt32();
        Flags = reader.ReadBigInt16();
        Level = reader.ReadBigInt16();
        Width = reader.ReadBigInt32();
        Index = reader.ReadBigInt32();
        IndexMax = reader.ReadBigInt32();
        Limit = reader.ReadBigInt32();
        LimitMax = reader.ReadBigInt32();

        switch (Version)
        {
            case VersionWithNames:
            {
                StringCount = reader.ReadBigUInt16();
                StringIndices = new int[StringCount];
                int maxIndex = 0;
                for (int i = 0; i < StringIndices.Length; i++)
                {
                    ushort stringIndex = reader.ReadBigUInt16();
                    StringIndices[i] = stringIndex;
                    // Indices above 32767 are kept but do not raise the number of names read.
                    if (stringIndex <= MaxCustomIndex)
                    {
                        maxIndex = Math.Max(stringIndex, maxIndex);
                    }
                }

                // One name is read for each index from 258 up to the highest one seen. For
                // example, a top index of 260 reads 3 names, while a top index below 258 gives a
                // negative count that is clamped to zero.
                int count = maxIndex - FirstCustomIndex + 1;
                count = count < 0 ? 0 : count;
                Strings = new List<string>(count);
                for (int i = 0; i < count; i++)
                {
                    Strings.Add(ReadString(reader));
                }

                break;
            }
            case VersionWithoutNames:
            case VersionWithoutNames3:
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1523532242));
        }
    }

    internal override void WriteContent(BinaryStreamWriter writer)
    {
        writer.WriteInt32(Version);
        writer.WriteInt32(Revision);
        writer.WriteInt16(Flags);
        writer.WriteInt16(Level);
        writer.WriteInt32(Width);
        writer.WriteInt32(Index);
        writer.WriteInt32(IndexMax);
        writer.WriteInt32(Limit);
        writer.WriteInt32(LimitMax);

        switch (Version)
        {
            case VersionWithNames:
                writer.WriteInt16(StringCount);
                // Strings are written in list order, so position i must hold the name for index
                // 258 + i.
                foreach (int stringIndex in StringIndices)
                {
                    writer.WriteInt16(stringIndex);
                }

                for (int i = 0; i < Strings.Count; i++)
                {
                    WriteString(Strings[i], writer);
                }

                break;
            case VersionWithoutNames:
            case VersionWithoutNames3:
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1523532242));
        }
    }

    internal void Reindex(IntKeyedSortedList glyphMap)
    {
        // The four header fields after Width are zeroed for every version, before the version
        // check.
        Index = 0;
        IndexMax = 0;
        Limit = 0;
        LimitMax = 0;

        switch (Version)
        {
            case VersionWithNames:
                RebuildStrings(glyphMap);
                break;
            case VersionWithoutNames:
            case VersionWithoutNames3:
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1523532242));
        }
    }

    private void RebuildStrings(IntKeyedSortedList glyphMap)
    {
        // New glyph numbers index the new arrays, so they must be below the map's count. Slots
        // that no entry maps to stay 0.
        int[] indices = new int[glyphMap.GetCount()];
        List<string> strings = new List<string>();

        for (int i = 0; i < glyphMap.GetCount(); i++)
        {
            int oldGlyph = glyphMap.GetKeyAt(i);
            int newGlyph = (int)glyphMap.GetValueAt(i);
            int stringIndex = StringIndices[oldGlyph];

            if (stringIndex < FirstCustomIndex || stringIndex > MaxCustomIndex)
            {
                indices[newGlyph] = (ushort)stringIndex;
            }
            else
            {
                // Custom names are appended in map order and renumbered from 258, so names no
                // mapped glyph uses are dropped. For example, index 300 becomes 258 if it is the
                // first custom name met. Two glyphs that share a name each get their own copy.
                strings.Add(Strings[stringIndex - FirstCustomIndex]);
                indices[newGlyph] = (ushort)(strings.Count - 1 + FirstCustomIndex);
            }
        }

        StringCount = (ushort)glyphMap.GetCount();
        StringIndices = indices;
        Strings = strings;
    }

    private static string ReadString(BigEndianReader3 reader)
    {
        int length = reader.ReadUInt8();
        byte[] bytes = reader.ReadBytes(length);
        return Encoding.ASCII.GetString(bytes);
    }

    private static void WriteString(string value, BinaryStreamWriter writer)
    {
        // The length prefix is a single byte. Encoding.ASCII turns each non-ASCII char into one
        // '?' byte, so the char count equals the byte count written.
        if (value.Length > 255)
        {
            throw new InvalidOperationException(StringTable.GetString(1523532199));
        }

        byte[] bytes = Encoding.ASCII.GetBytes(value);
        writer.WriteByte((byte)bytes.Length);
        writer.WriteBytes(bytes, 0, bytes.Length);
    }
}
