/*
 * Reads and writes a font's table directory as a run of 16-byte records, each a four-character
 * name followed by three 32-bit fields. BuildValues turns the records into TiffTagEntry objects
 * keyed by name and stores them on the font. WriteValues emits them back in the dictionary's
 * enumeration order.
 */
using System.Collections.Generic;

internal sealed class EntryTableReader : TiffTagEntry
{
    public override Dictionary<string, object> BuildValues(ByteBufferReader2 reader, FontModel font)
    {
        Dictionary<string, TiffTagEntry> dictionary = new Dictionary<string, TiffTagEntry>();
        // The end is the table count times 16, so 3 tables give 48. Reading starts at Tag and
        // steps one record at a time.
        uint end = (uint)(font.GetTableCount() * 16);
        for (uint offset = Tag; offset < end; offset += 16u)
        {
            string name = reader.ReadString(offset, 4u).Trim();
            uint field1 = reader.ReadUInt32(offset + 4u);
            uint field2 = reader.ReadUInt32(offset + 8u);
            uint field3 = reader.ReadUInt32(offset + 12u);
            // The three fields go to Create in the order second, third, first.
            TiffTagEntry value = TiffTagEntry.Create(reader, font, name, field2, field3, field1);
            // Dictionary.Add throws if two records share a trimmed name.
            dictionary.Add(name, value);
        }

        font.SetTables(dictionary);
        // The result is delivered through SetTables, not through the return value.
        return null;
    }

    public override void WriteValues(ByteBufferWriter writer, FontModel font)
    {
        foreach (TiffTagEntry entry in font.GetTables().Values)
        {
            // A resource string is appended and only the first four characters are kept, so a
            // longer name is cut to four.
            writer.WriteString((entry.GetName() + ResourceStrings2.GetString(-923526159)).Substring(0, 4), null, 0u);
            writer.WriteUInt32(entry.GetSize(), null);
            writer.WriteUInt32(entry.GetTag(), null);
            writer.WriteUInt32(entry.GetCount(), null);
        }
    }

    public override uint GetDataLength(FontModel font)
    {
        return (uint)(font.GetTableCount() * 16);
    }
}
