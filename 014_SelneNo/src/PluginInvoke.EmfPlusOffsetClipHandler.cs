using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusOffsetClipHandler : EmfPlusRecordCodec
{
    /// <summary>
    /// Reads the record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">Binary reader of record data.</param>
    /// <param name="context">Context to use for reading.</param>
    /// <returns>Returns true if all parameters were read.</returns>
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        // The typed record replaces the caller's record through ref. The layout is two 32-bit
        // floats, Dx then Dy, and the write order must match.
        var r = new EmfPlusOffsetClip(record);
        r.Dx = reader.ReadSingle();
        r.Dy = reader.ReadSingle();
        record = r;
        return true;
    }

    /// <summary>
    /// Writes the record.
    /// </summary>
    /// <param name="record">Record object.</param>
    /// <param name="writer">Binary writer of record data.</param>
    /// <param name="context">Context to use for writing.</param>
    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder context)
    {
        // The cast yields null for any record that is not EmfPlusOffsetClip.
        var r = record as EmfPlusOffsetClip;
        writer.Write(r.Dx);
        writer.Write(r.Dy);
    }
}
