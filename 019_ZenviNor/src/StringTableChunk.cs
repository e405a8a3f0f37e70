/*
 * Reads and writes a binary block that starts with nine fixed header fields. Kind 131072 adds a
 * table of 16-bit symbols and a list of strings, each stored as ASCII with a one-byte length
 * prefix. Kinds 65536 and 196608 carry only the header, and any other kind throws in the
 * constructor, WriteBlock and Reset. Reset zeroes four counters and, for the table kind, calls
 * Remap to rebuild the symbols in the order a SortedKeyList gives, keeping only the strings that
 * are still referenced.
 */
using System;
using System.Collections.Generic;

internal sealed class StringTableChunk : DataBlockWriter
{
    internal int Kind;
    internal int Revision;
    internal short Flags;
    internal short Mode;
    internal int Alignment;
    internal int Reserved;
    internal int WriteCount;
    internal int UsedCount;
    internal int Total;
    internal int EntryCount;
    /// <summary>
    /// Symbol values from 258 to 32767 refer to Strings[value - 258]; other values are kept as they
    /// are. Both fields stay null for kinds without a table.
    /// </summary>
    internal int[] Symbols;
    internal List<string> Strings;

    internal StringTableChunk(EndianBinaryReader reader)
    {
        this.Kind = reader.ReadInt32();
        this.Revision = reader.ReadInt32();
        this.Flags = reader.ReadInt16();
        this.Mode = reader.ReadInt16();
        this.Alignment = reader.ReadInt32();
        this.Reserved = reader.ReadInt32();
        this.WriteCount = reader.ReadInt32();
        this.UsedCount = reader.ReadInt32();
        this.Total = reader.ReadInt32();
        switch (this.Kind)
        {
            case 65536:
            case 196608:
                break;
            case 131072:
                this.EntryCount = reader.ReadUInt16();
                this.Symbols = new int[this.EntryCount];
                int num3 = 0;
                for (int num2 = 0; num2 < this.Symbols.Length; ++num2)
                {
                    ushort num4 = reader.ReadUInt16();
                    this.Symbols[num2] = num4;
                    // Values above 32767 are not string references, so they do not count toward
                    // the highest reference.
                    if (num4 <= short.MaxValue)
                        num3 = Math.Max((int)num4, num3);
                }

                // The string count is the highest reference minus 257: if the largest in-range
                // symbol is 260, three strings are read, for 258, 259 and 260. With no reference
                // the maximum stays 0, giving -257, which is clamped to 0.
                int num1 = num3 - 258 + 1;
                int length = num1 < 0 ? 0 : num1;
                this.Strings = new List<string>(length);
                for (int index = 0; index < length; ++index)
                    this.Strings.Add(StringTableChunk.ReadString(reader));
                break;
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-923521879));
        }
    }

    internal override void WriteBlock(BinaryPayloadWriter3 writer)
    {
        writer.WriteInt(this.Kind);
        writer.WriteInt(this.Revision);
        writer.WriteInt16(this.Flags);
        writer.WriteInt16(this.Mode);
        writer.WriteInt(this.Alignment);
        writer.WriteInt(this.Reserved);
        writer.WriteInt(this.WriteCount);
        writer.WriteInt(this.UsedCount);
        writer.WriteInt(this.Total);
        switch (this.Kind)
        {
            case 65536:
            case 196608:
                break;
            case 131072:
                writer.WriteInt16(this.EntryCount);
                foreach (int symbol in this.Symbols)
                    writer.WriteInt16(symbol);
                // The reader works out the string count from the symbols, so Strings must hold
                // exactly as many entries as the highest reference implies for the block to read
                // back.
                for (int num1 = 0; num1 < this.Strings.Count; ++num1)
                    StringTableChunk.WriteString(this.Strings[num1], writer);
                break;
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-923521879));
        }
    }

    internal void Reset(SortedKeyList keys)
    {
        this.Reserved = 0;
        this.WriteCount = 0;
        this.UsedCount = 0;
        this.Total = 0;
        switch (this.Kind)
        {
            case 65536:
            case 196608:
                break;
            case 131072:
                this.Remap(keys);
                break;
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-923521879));
        }
    }

    private void Remap(SortedKeyList keys)
    {
        int[] numArray1 = new int[keys.GetCount()];
        List<string> stringList = new List<string>();
        for (int index1 = 0; index1 < keys.GetCount(); ++index1)
        {
            int index2 = keys.GetKeyAt(index1);
            // Each key is a position in the old symbol array and its value is the position in the
            // new one; the new array is sized to the key count, so values must lie below it.
            int num2 = (int)keys.GetValueAt(index1);
            int num3 = this.Symbols[index2];
            if (num3 < 258 || num3 > short.MaxValue)
            {
                numArray1[num2] = (ushort)num3;
            }
            else
            {
                // Example: old Symbols[3] = 300 mapped to position 0 makes old Strings[42] the
                // first new string and becomes 258. A string referenced twice is appended twice,
                // so each in-range reference gets the next number and the highest one is again 257
                // plus the string count.
                string name = this.Strings[num3 - 258];
                stringList.Add(name);
                int position = stringList.Count - 1;
                numArray1[num2] = (ushort)(position + 258);
            }
        }

        this.EntryCount = (ushort)keys.GetCount();
        this.Symbols = numArray1;
        this.Strings = stringList;
    }

    /// <summary>
    /// Reads a string prefixed by its length in one byte.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>The ASCII string.</returns>
    private static string ReadString(EndianBinaryReader reader)
    {
        int length = reader.ReadByte();
        byte[] bytes = reader.ReadBytes(length);
        return System.Text.Encoding.ASCII.GetString(bytes);
    }

    /// <summary>
    /// Writes the specified string prefixed by its length in one byte.
    /// </summary>
    /// <param name="value">The string.</param>
    /// <param name="writer">The writer.</param>
    /// <exception cref="System.InvalidOperationException"></exception>
    private static void WriteString(string value, BinaryPayloadWriter3 writer)
    {
        // ASCII encoding gives one byte per character, so checking the character count keeps the
        // length within the single prefix byte.
        if (value.Length > byte.MaxValue)
            throw new InvalidOperationException(ResourceStrings2.GetString(-923521890));
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(value);
        writer.WriteByte((byte)bytes.Length);
        writer.WriteBytes(bytes, 0, bytes.Length);
    }
}
