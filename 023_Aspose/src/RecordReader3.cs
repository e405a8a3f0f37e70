/*
 * Parses one record from a stream into a RecordEntry built on the given record. A 32-bit code must
 * map through RasterOpTable and a 16-bit value must be a defined Extent, or it returns false with
 * record unchanged but the stream already advanced. Eight 16-bit fields then follow in fixed
 * order, and the format is read last by sUq using ((RecordBase4)entry).v() and twice entry.lsz().
 */
using System.IO;

internal sealed class RecordReader3 : HeaderReaderBase
{
    public RecordReader3()
    {
    }

    internal override bool Read(ref RecordBase4 record, Stream stream)
    {
        RecordEntry entry = new RecordEntry(record);
        // The reader is never disposed, so the caller's stream stays open.
        BinaryReader reader = new BinaryReader(stream);
        ushort extentValue;
        uint code = reader.ReadUInt32();
        FilterKind operation = FilterKind.BLACKNESS;
        if (RasterOpTable.TryGetOperation(ref operation, code))
        {
            ((BaseHeader)entry).d(operation);
        }
        else
        {
            return false;
        }
        extentValue = reader.ReadUInt16();
        if (typeof(Extent).IsEnumDefined(extentValue))
        {
            entry.SetExtent((Extent)extentValue);
        }
        else
        {
            return false;
        }
        entry.SetFirstRow(reader.ReadInt16());
        entry.SetFirstColumn(reader.ReadInt16());
        ((BaseHeader)entry).d(reader.ReadInt16());
        ((BaseHeader)entry).v(reader.ReadInt16());
        entry.SetLastColumn(reader.ReadInt16());
        entry.SetFlags(reader.ReadInt16());
        ((BaseHeader)entry).c(reader.ReadInt16());
        ((BaseHeader)entry).t(reader.ReadInt16());
        entry.SetFormat((FormatInfo)new sUq((long)((RecordBase4)entry).v(), (int)entry.lsz() * 2).UUqiFd(reader));
        record = entry;
        return true;
    }
}
