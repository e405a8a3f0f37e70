/*
 * Reads typed records from a ByteSource until an end record and fills SectionCollection.properties
 * with CachedEntry items. Type 399 starts a new ItemList8, or stops reading if its first 16-bit
 * value is zero. Type 400 parses one entry into the current list, 401 is skipped by its Int32
 * length, and 403 ends reading. Other types cause no action here.
 */
using System;

internal sealed class RecordParser2
{
    private SectionCollection sections;

    private int recordType;

    private byte[] recordData;

    private int recordLength;

    private ByteSource source;

    internal RecordParser2(SectionCollection sections)
    {
        this.sections = sections;
    }

    internal void ReadRecords(ByteSource input)
    {
        source = input;
        while (true)
        {
            recordType = input.Fill();
            switch (recordType)
            {
                case 399:
                    recordData = input.ReadRemaining();
                    if (BitConverter.ToInt16(recordData, 0) == 0)
                    {
                        return;
                    }

                    sections.properties = new ItemList8();
                    break;
                case 400:
                    ReadEntry();
                    break;
                case 401:
                    recordLength = input.ReadInt32();
                    input.Skip(recordLength);
                    break;
                case 403:
                    return;
            }
        }
    }

    /// <summary>
    /// Entry layout: an Int32 version at offset 0, 16 data bytes at 4, an 8-byte date-time at 20,
    /// then a bounded string at 28. The entry is added to the list before its fields are read.
    /// </summary>
    private void ReadEntry()
    {
        recordData = source.ReadRemaining();
        CachedEntry entry = new CachedEntry();
        sections.properties.AddItem(entry);
        int offset = 0;
        entry.Version = BitConverter.ToInt32(recordData, offset);
        offset += 4;
        entry.Data = new byte[16];
        Array.Copy(recordData, offset, entry.Data, 0, 16);
        offset += 16;
        entry.Timestamp = RecordReader4.ReadDateTime(recordData, offset);
        offset += 8;
        entry.Key = BinaryCodec.ReadBoundedString(recordData, offset);
    }
}
