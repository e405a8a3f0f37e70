/*
 * Reads and writes the EMF+ header record: the graphics version, then the flags and the horizontal
 * and vertical logical DPI as 32-bit integers. Both directions use the same order.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusHeaderHandler : EmfPlusRecordSerializer
{

    //
    // Constructor
    //
    public EmfPlusHeaderHandler()
        : base()
    {
    }
    //
    //  Reads the EmfPlus header record.
    //
    public override bool TryReadRecord(ref EmfPlusRecord pointRecord, BinaryReader reader, EmfPlusObjectState emfContext)
    {
        var record = new EmfPlusHeader(pointRecord);

        record.Version = EmfPlusGraphicsVersionSerializer.ReadGraphicsVersion(reader);
        record.EmfPlusFlags = reader.ReadInt32();
        record.LogicalDpiX = reader.ReadInt32();
        record.LogicalDpiY = reader.ReadInt32();

        // Swaps in the typed header. Reading always returns true.
        pointRecord = record;

        return true;
    }
    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfPlusHeader header = record as EmfPlusHeader;
        EmfPlusGraphicsVersionSerializer.WriteGraphicsVersion(header.Version, writer);
        writer.Write(header.EmfPlusFlags);
        writer.Write(header.LogicalDpiX);
        writer.Write(header.LogicalDpiY);

        // After the header fields are written, resets the write context's ColorMode to the default
        // value of BitmapStorageKind.
        context.ColorMode = default(BitmapStorageKind);

    }
}
