/*
 * Reads the entry table of a binary resource stream into an EntryCollection. ReadEntries seeks to
 * the table using the header's offset and reads a 16-bit count, then calls ReadEntry once for each
 * record.
 */
using System.IO;

internal static class ResXmlToDocx
{
    internal static void ReadEntries(DocumentHeader header, BinaryReader reader, EntryCollection entries)
    {
        TableLocation location = header.Tables.EntryTable;
        // A zero-length table adds nothing and leaves the stream position unchanged.
        if (location.Length == 0)
        {
            return;
        }
        reader.BaseStream.Position = location.Offset;
        // The count is a signed 16-bit value, so a negative count reads no entries.
        int count = reader.ReadInt16();
        for (int index = 0; index < count; index++)
        {
            entries.Add(ReadEntry(reader));
        }
    }

    /// <summary>
    /// Record layout: three Int32 values (id, base id, next id) and an Int16 flag mask. A non-zero
    /// mask is followed by an Int16 and then one value for each set bit, in bit order.
    /// </summary>
    private static EntryRecord ReadEntry(BinaryReader reader)
    {
        EntryRecord entry = new EntryRecord(reader.ReadInt32());
        entry.SetBaseId(reader.ReadInt32());
        entry.SetNextId(reader.ReadInt32());
        int flags = reader.ReadInt16();
        if (flags != 0)
        {
            // This 16-bit value is read only to advance the stream and is not stored.
            reader.ReadInt16();
            // The bit checks must stay in this order, because each value is read from the stream
            // in sequence. Bits 1 to 8 hold Int32 values, 0x10 to 0x80 hold strings, and 0x100
            // holds the kind.
            if ((flags & 1) != 0)
            {
                entry.GetAttributes().Set(1592, reader.ReadInt32());
            }
            if ((flags & 2) != 0)
            {
                entry.GetAttributes().Set(1593, reader.ReadInt32());
            }
            if ((flags & 4) != 0)
            {
                entry.GetAttributes().Set(1594, reader.ReadInt32());
            }
            if ((flags & 8) != 0)
            {
                entry.GetAttributes().Set(1595, reader.ReadInt32());
            }
            if ((flags & 0x10) != 0)
            {
                entry.GetAttributes().Set(1360, XmlUtil.ReadString(reader, null));
            }
            if ((flags & 0x20) != 0)
            {
                entry.GetAttributes().Set(1380, XmlUtil.ReadString(reader, null));
            }
            if ((flags & 0x40) != 0)
            {
                entry.GetAttributes().Set(1350, XmlUtil.ReadString(reader, null));
            }
            if ((flags & 0x80) != 0)
            {
                entry.GetAttributes().Set(1370, XmlUtil.ReadString(reader, null));
            }
            if ((flags & 0x100) != 0)
            {
                entry.SetKind((XmlPartType)reader.ReadInt16());
            }
            // The mce kind is mapped to Default.
            if (entry.GetKind() == XmlPartType.mce)
            {
                entry.SetKind(XmlPartType.Default);
            }
        }
        return entry;
    }
}
