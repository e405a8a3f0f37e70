/*
 * Reads, writes and compacts a binary table whose header is nine big-endian fields and whose body
 * depends on formatType. Only format 131072 has a body: a 16-bit count, that many 16-bit symbol
 * indices, then one length-prefixed ASCII name for each index from 258 upward. Formats 65536 and
 * 196608 have only a header. Any other value throws in the constructor, in WriteTo and in Compact.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class CompressedDictionaryTable : StreamWritable
{
    internal int formatType;

    internal int formatVersion;

    internal short majorValue;

    internal short minorValue;

    internal int unitCount;

    internal int startIndex;

    internal int endIndex;

    internal int markCount;

    internal int lengthSum;

    internal int entryCount;

    internal int[] symbolIndices;

    internal List<string> names;

    internal CompressedDictionaryTable(BinaryStreamReader reader)
    {
        formatType = reader.ReadBigEndianInt32();
        formatVersion = reader.ReadBigEndianInt32();
        majorValue = reader.ReadBigEndianInt16();
        minorValue = reader.ReadBigEndianInt16();
        unitCount = reader.ReadBigEndianInt32();
        startIndex = reader.ReadBigEndianInt32();
        endIndex = reader.ReadBigEndianInt32();
        markCount = reader.ReadBigEndianInt32();
        lengthSum = reader.ReadBigEndianInt32();
        switch (formatType)
        {
            case 65536:
                break;
            case 196608:
                break;
            case 131072:
                {
                    entryCount = reader.ReadBigEndianUInt16();
                    symbolIndices = new int[entryCount];
                    int maxIndex = 0;
                    for (int i = 0; i < symbolIndices.Length; i++)
                    {
                        ushort symbolIndex = reader.ReadBigEndianUInt16();
                        symbolIndices[i] = symbolIndex;
                        // Indices above 32767 stay in the array, but they never extend the name
                        // list and RemapNames never looks them up.
                        if (symbolIndex <= 32767)
                        {
                            maxIndex = Math.Max(symbolIndex, maxIndex);
                        }
                    }
                    // Names exist only for indices 258 to 32767 and are stored in index order, so
                    // the count is the largest such index minus 257. For example, a largest index
                    // of 260 gives 3 names. When no index reaches 258 the result is negative and
                    // is clamped to 0.
                    int nameCount = maxIndex - 258 + 1;
                    nameCount = ((nameCount >= 0) ? nameCount : 0);
                    names = new List<string>(nameCount);
                    for (int j = 0; j < nameCount; j++)
                    {
                        names.Add(ReadPascalString(reader));
                    }
                    break;
                }
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-923521879));
        }
    }

    internal override void WriteTo(CadBinaryWriter2 writer)
    {
        writer.WriteInt32(formatType);
        writer.WriteInt32(formatVersion);
        writer.WriteInt16(majorValue);
        writer.WriteInt16(minorValue);
        writer.WriteInt32(unitCount);
        writer.WriteInt32(startIndex);
        writer.WriteInt32(endIndex);
        writer.WriteInt32(markCount);
        writer.WriteInt32(lengthSum);
        switch (formatType)
        {
            case 65536:
                break;
            case 196608:
                break;
            case 131072:
                {
                    // Written in the order the constructor reads it: count, indices, then every
                    // stored name.
                    writer.WriteInt16(entryCount);
                    int[] indices = symbolIndices;
                    foreach (int symbolIndex in indices)
                    {
                        writer.WriteInt16(symbolIndex);
                    }
                    for (int j = 0; j < names.Count; j++)
                    {
                        WritePascalString(names[j], writer);
                    }
                    break;
                }
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-923521879));
        }
    }

    internal void Compact(SortedKeyValueList mapping)
    {
        // These four fields are reset before the format check, so they are cleared even when an
        // unknown format then throws.
        startIndex = 0;
        endIndex = 0;
        markCount = 0;
        lengthSum = 0;
        switch (formatType)
        {
            case 65536:
                break;
            case 196608:
                break;
            case 131072:
                RemapNames(mapping);
                break;
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-923521879));
        }
    }

    /// <summary>
    /// Each mapping key is an old glyph and each value a new glyph. New glyphs must be below the
    /// mapping's count, because newIndices has exactly that length. Names are appended in mapping
    /// order, so the first kept name becomes index 258. For example, old glyph 7 with index 261
    /// moves names[3] to position 0 and gets index 258. Two old glyphs that share a name each get
    /// their own copy.
    /// </summary>
    private void RemapNames(SortedKeyValueList mapping)
    {
        int[] newIndices = new int[mapping.GetCount()];
        List<string> newNames = new List<string>();
        for (int i = 0; i < mapping.GetCount(); i++)
        {
            int oldGlyph = mapping.GetKeyAt(i);
            int newGlyph = (int)mapping.GetValueAt(i);
            int symbolIndex = symbolIndices[oldGlyph];
            if (symbolIndex >= 258 && symbolIndex <= 32767)
            {
                string item = names[symbolIndex - 258];
                int position = ((IList)newNames).Add(item);
                // IList.Add returns the position just added, which is shifted back up past the 258
                // indices that have no stored name.
                newIndices[newGlyph] = (ushort)(position + 258);
            }
            else
            {
                // Indices below 258 or above 32767 carry over unchanged.
                newIndices[newGlyph] = (ushort)symbolIndex;
            }
        }
        entryCount = (ushort)mapping.GetCount();
        symbolIndices = newIndices;
        names = newNames;
    }

    private static string ReadPascalString(BinaryStreamReader reader)
    {
        // There is only one length byte, so a name is 0 to 255 bytes long.
        int count = reader.ReadByte();
        byte[] bytes = reader.ReadBytes(count);
        return Encoding.ASCII.GetString(bytes);
    }

    private static void WritePascalString(string text, CadBinaryWriter2 writer)
    {
        // The length is checked before encoding. ASCII gives one byte per character, so the length
        // always fits in the single length byte.
        if (text.Length > 255)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923521890));
        }
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        writer.WriteByte((byte)bytes.Length);
        writer.WriteBytes(bytes, 0, bytes.Length);
    }
}
