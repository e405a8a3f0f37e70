/*
 * Reads one container record from a binary stream in a fixed order: a header record, a version, an
 * entry count, that many points, then fragment records. The header is read first and kept, because
 * the fragment reader receives it.
 */
using System.IO;

internal struct BinaryContainer : RecordBase6 {
    private FlaggedRecord page;
    public uint Version;
    public uint EntryCount;
    public Point2D6[] Entries;
    public ColorTable2[] Fragments;
    public FlaggedRecord GetPage() {
        return page;
    }
    private void SetPage(FlaggedRecord value) {
        page = value;
    }
    public BinaryContainer Read(System.IO.BinaryReader reader) {
        FlaggedRecord header = default(FlaggedRecord);
        SetPage(header.ReadFrom(reader));
        Version = reader.ReadUInt32();
        EntryCount = reader.ReadUInt32();
        // The count must fit an array size and, on seekable streams, may not exceed the bytes
        // left, so a corrupt count cannot trigger a huge allocation.
        if (EntryCount > int.MaxValue
            || (reader.BaseStream.CanSeek && EntryCount > reader.BaseStream.Length - reader.BaseStream.Position)) {
            throw new InvalidDataException("Entry count exceeds the available data.");
        }
        Entries = new Point2D6[(int)EntryCount];
        for (int index = 0; index < EntryCount; index++) {
            Point2D6 point = default(Point2D6);
            Entries[index] = point.ReadFrom(reader);
        }
        // Fragments are read using the stored header record rather than data from this method.
        Fragments = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
