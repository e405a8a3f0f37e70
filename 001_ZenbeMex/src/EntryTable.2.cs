/*
 * Reads and writes a fixed-layout table: a version, an entry count and a per-entry byte length,
 * followed by that many GlyphRecord entries, each read or written using the shared entry length.
 * ReadTable fills every field from a stream. WriteTo emits the header and then each entry in array
 * order, so Entries and EntryLength must be set first. ComputeEntryLength can derive EntryLength
 * from Format beforehand.
 */
using System;

internal sealed class EntryTable : ByteSerializer2
{
    internal int Format;
    internal ushort Version;
    internal int EntryLength;
    internal GlyphRecord[] Entries;

    /// <summary>
    /// Header order is UInt16 version, Int16 count, Int32 entry length, and WriteHeader writes the
    /// same order back. The format is not read from the stream; the caller supplies it, and it
    /// decides the minimum record size and how each entry is parsed.
    /// </summary>
    internal static EntryTable ReadTable(EndianBinaryReader reader, int format)
    {
        EntryTable table = new EntryTable();
        table.Format = format;
        table.Version = reader.ReadUInt16();
        int count = reader.ReadInt16();
        table.EntryLength = reader.ReadInt32();
        // A negative count, or an entry length shorter than the format's minimum record size, is
        // rejected before any array is allocated. A count of zero yields an empty Entries array.
        if (count < 0 || table.EntryLength < GlyphRecord.GetMinimumSize(format))
            throw new InvalidOperationException(StringTable2.Lookup(-2076914824));

        table.Entries = new GlyphRecord[count];
        for (int i = 0; i < count; i++)
            table.Entries[i] = GlyphRecord.Read(reader, format, table.EntryLength);

        return table;
    }

    /// <summary>
    /// Each entry is written with the table's EntryLength rather than its own size, so the header
    /// and the entries stay consistent with what ReadTable expects.
    /// </summary>
    internal override void WriteTo(RecordWriter5 writer)
    {
        WriteHeader(writer);
        for (int i = 0; i < Entries.Length; i++)
            Entries[i].Write(writer, EntryLength);
    }

    internal void WriteHeader(RecordWriter5 writer)
    {
        writer.WriteUInt16(Version);
        writer.WriteInt16(Entries.Length);
        writer.WriteInt32(EntryLength);
    }

    /// <summary>
    /// Derives EntryLength only from Format, using MathUtil.RoundUp on the format's minimum record
    /// size with 4, and overwrites any length that was read.
    /// </summary>
    internal void ComputeEntryLength()
    {
        EntryLength = MathUtil.RoundUp((long) GlyphRecord.GetMinimumSize(Format), 4);
    }
}
