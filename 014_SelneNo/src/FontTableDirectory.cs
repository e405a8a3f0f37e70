/*
 * Parses a big-endian table directory: a 32-bit version, four 16-bit header fields, then NumTables
 * records of tag, checksum, offset and length. Records tagged FourCcCodes.ValidTag25 are dropped.
 */
using System.Collections.Generic;

internal sealed class FontTableDirectory
{
    public uint Version;
    public ushort NumTables;
    public ushort SearchRange;
    public ushort EntrySelector;
    public ushort RangeShift;
    public CmapEncodingRecord[] Tables;

    public FontTableDirectory(byte[] data)
    {
        BigEndianReader reader = new BigEndianReader(data);
        Version = reader.ReadUInt32();
        NumTables = reader.ReadUInt16();
        SearchRange = reader.ReadUInt16();
        EntrySelector = reader.ReadUInt16();
        RangeShift = reader.ReadUInt16();
        List<CmapEncodingRecord> tables = new List<CmapEncodingRecord>(NumTables);
        for (int i = 0; i < NumTables; i++)
        {
            CmapEncodingRecord record = new CmapEncodingRecord();
            record.Tag = FourCcCodes.FormatFourCc(reader.ReadUInt32());
            record.Checksum = reader.ReadUInt32();
            record.Offset = reader.ReadUInt32();
            record.Length = reader.ReadUInt32();
            if (record.Tag != FourCcCodes.ValidTag25)
            {
                tables.Add(record);
            }
        }
        // NumTables is rewritten to the kept count, so it equals Tables.Length rather than the
        // stored value; 12 records with one dropped give 11.
        NumTables = (ushort)tables.Count;
        Tables = tables.ToArray();
    }
}
