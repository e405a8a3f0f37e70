/*
 * Reads and writes the body of a WMF escape record as a 16-bit byte count followed by that many
 * raw bytes.
 */
using SelneNo.FileFormats.Wmf.Objects.EscapeRecords;
using WmfObj = SelneNo.FileFormats.Wmf.Objects;

internal class WmfEscapeRecordSerializer
{
    public virtual WmfEscapeRecordBase ReadEscapeRecord(WmfReader reader, WmfObj::WmfRecord record)
    {
        var escRecord = new WmfEscapeRecordBase();
        escRecord.ByteCount = reader.ReadUInt16();
        escRecord.Data = reader.ReadBytes(escRecord.ByteCount);
        return escRecord;
    }

    public virtual void WriteEscapeRecord(WmfEscapeRecordBase record, BinaryStreamWriter writer)
    {
        var bwriter = writer;
        // The count written comes from Data.Length, not ByteCount, so it always matches the bytes
        // that follow.
        bwriter.WriteWord(record.Data.Length);
        bwriter.WriteBytes(record.Data);
    }
}
